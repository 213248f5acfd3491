using UnityEngine;

/// <summary>
/// Running sound for the tram, start and brake one-shots, and a turntable loop driven by events.
/// </summary>
public class ElkhornMineTramSounds : MonoBehaviour {
	private ElkhornMineTram tramComponent;
	public AudioClip tramStartSound;
	public AudioClip tramStopSound;
	public AudioClip turntableSound;
	private float targetPitch;
	private TramDrivingState drivingState;
	private float stateChangeTimer;
	// volume Values
	public float maxVolume = 0.65f;
	public float startStopSoundVolume = 0.35f;
	// turntable sounds
	private PlayingSound turntablePlayer;
	private float targetTurntableVolume;
	
	// Use this for initialization
	void Start () {
		tramComponent = GetComponent<ElkhornMineTram>();
		// start the run sounds with zero volume and zero pitch
		audio.pitch = 0;
		audio.volume = 0;
		// start the turntable sounds and turn them immediately down to no volume
		turntablePlayer = AudioManager.PlayClip(turntableSound, true, 0.0f);
		
		EventManager.AddEventListener("turntable-start", () => {
			targetTurntableVolume = maxVolume;
		});
		
		EventManager.AddEventListener("turntable-stop", () => {
			targetTurntableVolume = 0.0f;
		});
	}
	
	enum TramDrivingState {
		stopped,
		driving
	}
		
	// update
	void Update () {
		targetPitch = Mathf.Abs(tramComponent.velocity);
		// Speeds between 0.2 and 0.4 are raised to 0.4, and anything still below 0.4, that is up
		// to 0.2, is silenced, so the run sound never plays below pitch 0.4.
		if(targetPitch > 0.2f && targetPitch < 0.4f) {
			// make this 0.4f, which is the sweet spot
			targetPitch = 0.4f;
		}
		
		if(targetPitch < 0.4f) {
			targetPitch = 0f;
		}
		
		if(targetPitch > 1f) {
			targetPitch = 1f;	
		}
		
		float mult = 8.0f;
		// Fading out runs three times faster than fading in.
		if(targetPitch < 0.4f) {
			mult = 24.0f;
		}
		// update the pitch of the run sound
		audio.pitch = Mathf.Lerp(audio.pitch, targetPitch, Time.deltaTime * mult);
		audio.volume = Mathf.Lerp(audio.volume, Mathf.Min(targetPitch, maxVolume), Time.deltaTime * mult);
		
		// do some state state changes
		if(stateChangeTimer > 1.0f) {
			// change to revving state
			if(drivingState == TramDrivingState.stopped && targetPitch > 0.1f) {
				// play the tram busting into motions sound!
				AudioManager.PlayClip(tramStartSound, false, startStopSoundVolume);
				// go to the engine driving state
				drivingState = TramDrivingState.driving;
				stateChangeTimer = 0f;
			}
			// if the tram was moving but has now stopped...
			if(drivingState == TramDrivingState.driving && targetPitch < 0.1f) {
				// play the tram brake sound
				AudioManager.PlayClip(tramStopSound, false, startStopSoundVolume);
				// change to the tram stop state
				drivingState = TramDrivingState.stopped;
				stateChangeTimer = 0f;
			}
		}
		// run the state change timer up
		stateChangeTimer += Time.deltaTime;
		
		// update the turntable sound
		turntablePlayer.Volume = Mathf.Lerp(turntablePlayer.Volume, targetTurntableVolume, Time.deltaTime * 4.0f);
	}
}
