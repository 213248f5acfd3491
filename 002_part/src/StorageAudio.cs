/*
 * Wires storage-scene events to sounds. A looping light hum follows the lights-off and lights-on
 * events, a switch click gets louder on each use, and an organ is handed between a local player
 * and AudioManager's organ-tagged sounds.
 */
using UnityEngine;

/*
 * Controls all sorts of audio in the storage scene.
 */
public class StorageAudio : MonoBehaviour {

  public AudioClip lightHum;
  public AudioClip lightSwitchOffSound;

  public LocalSound organPlayer;

  private PlayingSound humPlayer;
  private float lightSwitchPitch = 0.5f;
  private float lightSwitchVolume = 0.05f;

  void Start() {
    this.humPlayer = AudioManager.PlayClip(this.lightHum, true, 0.05f);

    EventManager.AddEventListener("switch-off-single-light", OnSwitchOffLight);

    EventManager.AddEventListener("lights-off", () => this.humPlayer.Volume = 0f);
    EventManager.AddEventListener("lights-on", () => this.humPlayer.Volume = 0.05f);

    EventManager.AddEventListener("play-organ", OnPlayOrgan);

    EventManager.AddEventListener("shannon-come-back", OnShannonComeBack);
  }

  private void OnSwitchOffLight() {
    AudioManager.PlayClip(this.lightSwitchOffSound, false, this.lightSwitchVolume).Pitch = this.lightSwitchPitch;
    // Each click is 1.8 times louder than the last: 0.05, 0.09, 0.162 and so on.
    this.lightSwitchVolume *= 1.8f;
  }

  private void OnPlayOrgan() {
    this.organPlayer.player.Play();
    // Starting the local organ fades the organ-tagged sounds out over 8 seconds. OnShannonComeBack
    // does the reverse, fading the local organ over 16 seconds.
    AudioManager.FadeOutTag("organ", 8f);
  }

  private void OnShannonComeBack() {
    AudioManager.FadeInTag("organ", 8f);
    StartCoroutine(this.organPlayer.player.FadeOut(16f));
  }
}
