/*
 * Runs the church scene's chorus loop and its tape copy, fading both toward targets that story
 * events set. play-church-sound starts both loops with the chorus aiming at 0.4, and the crossfade
 * events trade volume between chorus and tape. church-stop-tape winds the tape's pitch toward zero
 * and silences the chorus at once. end-church-scene restores road sounds and stops both players.
 */
using UnityEngine;

public class OverworldChurchSounds : MonoBehaviour {
	public AudioClip chorusLoop;
	public AudioClip chorusTapeLoop;

	private PlayingSound chorusPlayer;
	private PlayingSound chorusTapePlayer;

	private float chorusTargetVolume = 0;
	private float chorusTapeTargetVolume = 0;
	private float chorusTapeTargetPitch = 1;

	private void Start () {
		float maxChorusVolume = 0.4f;
		float maxTapeVolume = 0.2f;

		EventManager.AddEventListener("play-church-sound", () => {
			chorusTargetVolume = maxChorusVolume;
			
			chorusPlayer = AudioManager.PlayClip(chorusLoop, true, 0);
			chorusTapePlayer = AudioManager.PlayClip(chorusTapeLoop, true, 0);
		});

		EventManager.AddEventListener("church-crossfade-to-tape", () => {
			chorusTargetVolume = 0.1f;
			chorusTapeTargetVolume = maxTapeVolume;
		});

		EventManager.AddEventListener("church-crossfade-to-chorus", () => {
			chorusTargetVolume = maxChorusVolume;
			chorusTapeTargetVolume = 0;
		});

		EventManager.AddEventListener("church-stop-tape", () => {
			chorusTapeTargetPitch = 0;
			// Setting both the live volume and the target cuts the chorus immediately instead of
			// letting Update fade it.
			chorusPlayer.Volume = chorusTargetVolume = 0;
		});
		
		EventManager.AddEventListener("end-church-scene", () => {
			EventManager.TriggerEvent("restore-road-sounds");
			
			if (chorusPlayer != null) {
				AudioManager.StopSound(chorusPlayer);
				chorusPlayer = null;
			}

			if (chorusTapePlayer != null) {
				AudioManager.StopSound(chorusTapePlayer);
				chorusTapePlayer = null;
			}
		});
	}

	private void Update () {
		if(chorusPlayer != null) {
			chorusPlayer.Volume = Mathf.Lerp(chorusPlayer.Volume, chorusTargetVolume, Time.deltaTime / 4f);
		}
		
		if(chorusTapePlayer != null) {
			chorusTapePlayer.Volume = Mathf.Lerp(chorusTapePlayer.Volume, chorusTapeTargetVolume, Time.deltaTime);
			// Pitch eases four times faster than tape volume: at 60 fps it closes about 6.7% of
			// the gap to the target pitch each frame.
			chorusTapePlayer.Pitch = Mathf.Lerp(chorusTapePlayer.Pitch, chorusTapeTargetPitch, Time.deltaTime * 4f);
		}
	}
}
