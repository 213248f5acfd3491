/*
 * Maps bureau events to audio. Going inside or outside crossfades tagged ambient groups, and the
 * pipe organ lowers the inside sound and fades the TV drone. Elevator events play bells and fade a
 * looping music track in and out. Each elevator handler does nothing while the musician is
 * performing.
 */
using UnityEngine;

public class BureauSounds : MonoBehaviour {

	public AudioClip droneLoop;
	public AudioClip elevatorMusic;
	public AudioClip elevatorCallBell;
	public AudioClip elevatorArriveBell;
	public float elevatorMusicFadeDuration = 3.0f;
	public float crossfadeDuration = 5.0f;

	private PlayingSound elevatorPlayer;
	
	void Start () {
		EventManager.AddEventListener("go-inside", OnGoInside);
		EventManager.AddEventListener("go-outside", OnGoOutside);
		EventManager.AddEventListener("before-start-pipe-organ", OnBeforeStartPipeOrgan);
		EventManager.AddEventListener("tv-off", OnPlayDrone);
		
		EventManager.AddEventListener("elevator-board", OnElevatorBoard);
		EventManager.AddEventListener("elevator-call-up", OnElevatorCall);
		EventManager.AddEventListener("elevator-call-down", OnElevatorCall);
		EventManager.AddEventListener("elevator-open", OnElevatorOpen);
		EventManager.AddEventListener("elevator-arrive", OnExitElevator);
		
		// Kept looping at volume zero, so boarding and arriving only fade the level instead of
		// restarting the clip.
		elevatorPlayer = AudioManager.PlayClip(elevatorMusic, true, 0.15f);
		elevatorPlayer.Volume = 0.0f;
	}
	
	void OnExitElevator () {
		StartCoroutine(elevatorPlayer.FadeOut(elevatorMusicFadeDuration));
	}
	
	void OnGoInside () {
		// Both fades use the same duration, so the outgoing and incoming tags overlap as a
		// crossfade.
		AudioManager.FadeOutTag("outside", crossfadeDuration, false);
		AudioManager.FadeInTag("inside", crossfadeDuration, false);
	}
	
	void OnGoOutside () {
		AudioManager.FadeOutTag("inside", crossfadeDuration, false);
		AudioManager.FadeInTag("outside", crossfadeDuration, false);
	}
	
	void OnBeforeStartPipeOrgan () {
		// The inside tag is lowered to 0.3 rather than silenced, while the TV drone fades out
		// fully.
		AudioManager.FadeTagToTarget("inside", crossfadeDuration, 0.3f, false);
		AudioManager.FadeOutTag("tv-drone", crossfadeDuration, false);
	}
	
	void OnPlayDrone () {
	}
	
	void OnElevatorBoard () {
		if ( !BureauMusician.main.isPerforming ) {
			StartCoroutine(elevatorPlayer.FadeIn(elevatorMusicFadeDuration));
		}
	}
	
	void OnElevatorCall () {
		if ( !BureauMusician.main.isPerforming ) {
			AudioManager.PlayClip(elevatorCallBell, false, 0.125f);
		}
	}
	
	void OnElevatorOpen () {
		if ( !BureauMusician.main.isPerforming ) {
			AudioManager.PlayClip(elevatorArriveBell, false, 0.25f);
		}
	}
}
