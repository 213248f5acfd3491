/*
 * Plays museum sound effects on events and crossfades the "upstairs" and "downstairs" tagged audio
 * when the elevator moves, tracking the floor in upstairs. Thunder depends on that flag, and the
 * tape loop runs silently from Start until start-tape fades it in.
 */
using UnityEngine;
using System.Collections.Generic;

public class MuseumSounds : MonoBehaviour
{
	public List<AudioClip> thunderSounds;
	public AudioClip elevatorAudio;
	public AudioClip julianThunderAudio;
	
	public AudioClip tapeRunningClip;
	public AudioClip tapeStopClip;
	public AudioClip tapeStartClip;
	
	public AudioClip umbrellaOpenClip;
	public AudioClip umbrellaCloseClip;
	
	PlayingSound tapeRunningPlayer;

	public bool upstairs = false;
	protected float elevatorFadeDelayUp = 10f;
	protected float elevatorFadeDelayDown = 6f;
	protected float elevatorFadeTime = 5f;
	
	void Start()
	{
		// Listen for events
		EventManager.AddEventListener("elevator-movement-up-start", OnElevatorUp);
		EventManager.AddEventListener("elevator-movement-down-start", OnElevatorDown);
	
		EventManager.AddEventListener("lightning", OnLightning);
		EventManager.AddEventListener("julian-lightning", OnJulianLightning);
	
		EventManager.AddEventListener("start-tape", OnStartTape);
        EventManager.AddEventListener("stop-tape", OnStopTape);

        EventManager.AddEventListener("audio-jump-to-upper", OnJumpToUpper);
        
        EventManager.AddEventListener("umbrella-open", OnUmbrellaOpen);
        EventManager.AddEventListener("umbrella-close", OnUmbrellaClose);
        
        // The loop starts at 0.7 and is muted at once, so OnStartTape and OnStopTape only fade a
        // clip that is already running.
        tapeRunningPlayer = AudioManager.PlayClip(tapeRunningClip, true, 0.7f);
        tapeRunningPlayer.Volume = 0;

        // Delay fading upstairs out after 1 frame
        StartCoroutine(TimeUtils.DelayOneFrame(()=>{
            // After one frame the upstairs tag is faded out over 0.1 s, so the scene starts on
            // downstairs audio.
            AudioManager.FadeOutTag("upstairs", 0.1f, false);
        }));
	}
	
	void OnElevatorUp()
	{
		// Play elevator audio
		AudioManager.PlayClip(elevatorAudio, false, 0.8f);
		
		// Play sounds after certain delay
		StartCoroutine(TimeUtils.Delay(()=>{
			// Runs 10 s after the elevator sound and fades over 5 s; upstairs flips only here, so
			// thunder during the ride still follows the old floor.
			AudioManager.FadeInTag("upstairs", elevatorFadeTime, false);
			AudioManager.FadeOutTag("downstairs", elevatorFadeTime, false);
			
			upstairs = true;
		}, elevatorFadeDelayUp));
	}
	
	void OnElevatorDown()
	{
		// Play elevator audio
		AudioManager.PlayClip(elevatorAudio, false, 0.8f);
		
		// Play sounds after certain delay
		StartCoroutine(TimeUtils.Delay(()=>{
			// Going down waits 6 s rather than 10 before this reverse crossfade.
			AudioManager.FadeInTag("downstairs", elevatorFadeTime, false);
			AudioManager.FadeOutTag("upstairs", elevatorFadeTime, false);
			
			upstairs = false;
		}, elevatorFadeDelayDown));
	}
	
	void OnLightning()
	{
		// Thunder only plays upstairs, lagging the flash by 0 to 1 s at volume 0.8 to 1.0; integer
		// Range excludes Count so any clip can play, but thunderSounds must not be empty.
		if(!upstairs)
		{
			return;
		}
	
		// Random delay
		StartCoroutine(TimeUtils.Delay(()=>{
			// Play random sound
			AudioManager.PlayClip(thunderSounds[Random.Range(0,thunderSounds.Count)], false, 0.8f + Random.Range(0f,0.2f));
		}, Random.Range(0f,1f)));
	}
	
	void OnJulianLightning()
	{
		AudioManager.PlayClip(julianThunderAudio, false);
	}
	
	void OnStartTape()
	{
		StartCoroutine(tapeRunningPlayer.FadeIn(2));
        AudioManager.PlayClip(tapeStartClip, false, 0.6f);
	}
	
	void OnStopTape()
	{
		StartCoroutine(tapeRunningPlayer.FadeOut(2));
        AudioManager.PlayClip(tapeStopClip, false, 0.6f);
	}
	
	void OnJumpToUpper()
	{
		// Switches floors with a 0.1 s crossfade and no elevator delay.
		AudioManager.FadeInTag("upstairs", 0.1f, false);
		AudioManager.FadeOutTag("downstairs", 0.1f, false);
			
		upstairs = true;
	}
    
    void OnUmbrellaOpen()
    {
        AudioManager.PlayClip(umbrellaOpenClip, false, 0.8f);
    }
    
    void OnUmbrellaClose()
    {
        AudioManager.PlayClip(umbrellaCloseClip, false, 0.8f);
    }
}
