/*
 * Plays a looping museum ambience aiming at volume 1.5 while road sounds fade out;
 * fade-out-museum-sound restores road sounds and fades the ambience to zero.
 */
using UnityEngine;

public class OverworldMuseumSounds : MonoBehaviour {	
	public AudioClip museumAmbience;
	private PlayingSound museumAmbiencePlayer;
	private float museumAmbienceTargetVolume = 0;
	
	private void Start () {			
		EventManager.AddEventListener("play-museum-sound", () => {
			EventManager.TriggerEvent("fade-out-road-sounds");
			
			museumAmbienceTargetVolume = 1.5f;
			museumAmbiencePlayer = AudioManager.PlayClip(museumAmbience, true, 0);
		});
				
		EventManager.AddEventListener("fade-out-museum-sound", () => {
			EventManager.TriggerEvent("restore-road-sounds");
			
			museumAmbienceTargetVolume = 0f;
		});
	}
	
	private void Update () {	
		if(museumAmbiencePlayer != null) {
			museumAmbiencePlayer.Volume = Mathf.Lerp(museumAmbiencePlayer.Volume, museumAmbienceTargetVolume, Time.deltaTime);
			
			// When the fade heads to zero and volume reaches 0.05 or less, the loop is stopped and
			// released, so a later play event starts a new player.
			if(museumAmbienceTargetVolume == 0 && museumAmbiencePlayer.Volume <= 0.05f) {
				AudioManager.StopSound(museumAmbiencePlayer);
				museumAmbiencePlayer = null;
			}
		}
	}
}
