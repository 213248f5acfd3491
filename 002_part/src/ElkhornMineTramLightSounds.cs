using UnityEngine;

/// <summary>
/// Hum that follows the headlamp's brightness, plus a loudspeaker static that is silent while the
/// light is on.
/// </summary>
public class ElkhornMineTramLightSounds : MonoBehaviour {
	public AudioClip tramLightSoundClip;
	public AudioClip paDeadAirSound;
	private ElkhornMineTramLight tramLight;
	private PlayingSound tramLightSoundPlayer;
	private float targetVolume;
	
	// pa sound
	private PlayingSound paSoundPlayer;
	private float targetPAVolume;
	
	// base volume
	public float baseVolume = 0.15f;
	// pa volume base
	public float basePAVolume = 0.15f;

	// Use this for initialization
	void Start () {
		// start the tram light sound
		tramLightSoundPlayer = AudioManager.PlayClip(tramLightSoundClip, true, baseVolume);
		// start the PA sound
		paSoundPlayer = AudioManager.PlayClip(paDeadAirSound, true, basePAVolume);
		tramLight = GetComponent<ElkhornMineTramLight>();
		
		// check for switch off/on and raise/lower PA static
		EventManager.AddEventListener("tram-light-on", () => {
			// PA static starts at basePAVolume, but targetPAVolume begins at 0, so the first
			// frames fade it out until the light is turned off.
			targetPAVolume = 0.0f;
		});
		
		// check for switch off/on and raise/lower PA static
		EventManager.AddEventListener("tram-light-off", () => {
			targetPAVolume = basePAVolume;
		});
	}
	
	// Update is called once per frame
	void Update () {
		float mult = 12.0f;
		// adjust the tram light volume from the tram light's intensity
		targetVolume = tramLight.intensity * tramLight.toggleMultiplier * baseVolume;
		tramLightSoundPlayer.Volume = Mathf.Lerp(tramLightSoundPlayer.Volume, targetVolume, Time.deltaTime * mult);
		
		// adjust the pa volume
		paSoundPlayer.Volume = Mathf.Lerp(paSoundPlayer.Volume, targetPAVolume, Time.deltaTime * mult);
	}
}
