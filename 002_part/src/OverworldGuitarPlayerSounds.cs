/*
 * Plays a looping guitar at 0.7 pitch when play-guitar-sound fires and fades it toward 0.4;
 * fade-out-guitar-sound fades it away.
 */
using UnityEngine;

public class OverworldGuitarPlayerSounds : MonoBehaviour {

	public AudioClip guitarLoop;
	
	private PlayingSound guitarPlayer;
	private float guitarTargetVolume = 0;
	
	private void Start () {			
		EventManager.AddEventListener("play-guitar-sound", () => {
			guitarTargetVolume = 0.4f;

			guitarPlayer = AudioManager.PlayClip(guitarLoop, true, 0);
			guitarPlayer.Pitch = 0.7f;
		});
				
		EventManager.AddEventListener("fade-out-guitar-sound", () => {
			guitarTargetVolume = 0f;
		});
	}
	
	private void Update () {	
		if(guitarPlayer != null) {
			guitarPlayer.Volume = Mathf.Lerp(guitarPlayer.Volume, guitarTargetVolume, Time.deltaTime);
			
			// Once the target is zero and the volume has eased to 0.05 or less, the sound is
			// stopped and the reference dropped.
			if(guitarTargetVolume == 0 && guitarPlayer.Volume <= 0.05f) {
				AudioManager.StopSound(guitarPlayer);
				guitarPlayer = null;
			}
		}
	}
}
