/*
 * Plays typewriter sounds for key and return events. It picks the glitch clip set whenever the
 * simulation is glitched and draws key sounds at random from a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class XanaduTypewriterSound : MonoBehaviour {
  public static XanaduTypewriterSound main;

  public List<AudioClip> keySounds;
  public AudioClip newlineSound;
  public List<AudioClip> glitchKeySounds;
  public AudioClip glitchNewlineSound;
  public float keyVolume;
  public float newlineVolume;

  private int lastKeySoundIndex = -1;

  void Awake () {
    // The assignment is unconditional, so the last instance to wake becomes main.
    main = this;
  }

	// Use this for initialization
	void Start () {
    //XanaduTypewriterBuffer can use this as a way to play key/return sounds
    EventManager.AddEventListener("typewriter-on-key", OnPlayKey, false);
    EventManager.AddEventListener("typewriter-on-return", OnPlayReturn, false);
  }

  // XanaduTypewriterBuffer will trigger THESE events to play KEY and RETURN sounds
  public void OnPlayKey () {
    int index = lastKeySoundIndex;

    if (XanaduSimulation.main.glitched) {
      // Redraws until the index differs from lastKeySoundIndex; starting from that value
      // guarantees at least one draw.
      while (index == lastKeySoundIndex) {
        index = Random.Range(0, glitchKeySounds.Count);
      }

      audio.PlayOneShot(glitchKeySounds[index], keyVolume);
    }
    else {
      while (index == lastKeySoundIndex) {
        index = Random.Range(0, keySounds.Count);
      }

      audio.PlayOneShot(keySounds[index], keyVolume);
    }
  }

  public void OnPlayReturn () {
    // The glitched flag is read on each call, so toggling it switches clip sets immediately.
    if (XanaduSimulation.main.glitched) {
      audio.PlayOneShot(glitchNewlineSound, newlineVolume);
    }
    else {
      audio.PlayOneShot(newlineSound, newlineVolume);
    }
  }
}
