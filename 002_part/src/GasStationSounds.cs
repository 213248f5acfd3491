/*
 * Plays the surface ambience loop from Start under the "surface" tag. It crossfades the "surface"
 * and "basement" tags on the basement enter and exit events, and fades the surface down and up
 * around the hallway story. The basement power hum plays only once the "reset-circuit-breaker"
 * condition holds. After the first exit following that reset, a one-time ambient music cue is
 * scheduled.
 */
using UnityEngine;

public class GasStationSounds : MonoBehaviour {

	public AudioClip surfaceAmbience;
	public AudioClip basementPowerOnSounds;
	
	public AudioClip ambientMusic;
	
	private float fadeDuration = 2f;
	
	private PlayingSound basementNoise;
	
	private bool ambientMusicStarted;

 	public GasStationSounds() {
	}
	
	public void Start() {
		PlayingSound surfaceSound = AudioManager.PlayClip(surfaceAmbience, true, 0.05f);
		surfaceSound.tags.Add("surface");
		
		EventManager.AddEventListener("enter-gas-station-basement", ()=>{
			AudioManager.FadeOutTag("surface", fadeDuration);
			// The hum is started before FadeInTag, so a hum created here already carries the
			// "basement" tag when that tag fades in.
			PlayBasementNoise();
			AudioManager.FadeInTag("basement", fadeDuration);
		});
		
		EventManager.AddEventListener("exit-gas-station-basement", ()=>{
			AudioManager.FadeOutTag("basement", fadeDuration);
			AudioManager.FadeInTag("surface", fadeDuration);
			
			PlayBasementNoise();
			
			if (GameStateManager.main.CheckCondition("reset-circuit-breaker") && !ambientMusicStarted) {
				// The music starts 2 seconds after leaving the basement.
				StartCoroutine(TimeUtils.Delay(PlayAmbientMusic,2f));
			}
		});
		
		EventManager.AddEventListener("reset-circuit-breaker", ()=>{
			PlayBasementNoise();
		});
		
		EventManager.AddEventListener("start-hallway-story", ()=>{
			AudioManager.FadeOutTag("surface", 6f);
		});
		
		EventManager.AddEventListener("end-hallway-story", ()=>{
			AudioManager.FadeInTag("surface", 4f);
		});

	}
	
	public void PlayAmbientMusic () {
		PlayingSound sound = AudioManager.PlayClip(ambientMusic, false, 0.3f);
		
		// The music rises from 0 to its base volume over 6 seconds.
		StartCoroutine(SoundUtils.FadeAudioSource(sound.source, 0f, sound.baseVolume, 6f));
		
		ambientMusicStarted = true;
	}
	
	private void PlayBasementNoise() {
		if (GameStateManager.main.CheckCondition("reset-circuit-breaker")) {
			// Keeping the returned sound means repeated events never stack a second hum.
			if (basementNoise == null) {
				basementNoise = AudioManager.PlayClip(basementPowerOnSounds, true, 0.05f);
				basementNoise.tags.Add("basement");
			}
		}
	}
}
