/*
 * Plays the tugboat's foghorn and motor loop on this object's first two AudioSources. The start
 * event runs a timed sequence: ending ambience fades over 34 s, the motor starts ramping up, the
 * foghorn sounds at 40% after 2 s, and again at full volume 29 s later. Update moves the motor
 * volume toward its target each frame.
 */
using UnityEngine;
using System.Collections;

[RequireComponent( typeof( LocalSound ) )]
public class BureauTugboatSounds : MonoBehaviour {
	
	public AudioClip foghornClip;
	public AudioClip motorClip;
	public float foghornVolume = 1.0f;
	public float motorVolume = 1.0f;
	public float fadeSpeed = 0.033f;

	private AudioSource foghornSource;
	private AudioSource motorSource;
	private float targetMotorVolume;

	private void Start () {

		// The object needs at least two AudioSources: index 0 is used for the foghorn and index 1
		// for the motor.
		foghornSource = gameObject.GetComponents<AudioSource>()[0];
		motorSource = gameObject.GetComponents<AudioSource>()[1];

		foghornSource.volume = 0.0f;
		foghornSource.clip = foghornClip;
		foghornSource.loop = false;
		foghornSource.playOnAwake = false;
		foghornSource.Stop();
		
		motorSource.volume = 0.0f;
		motorSource.loop = true;
		motorSource.clip = motorClip;
		motorSource.playOnAwake = false;
		motorSource.Stop();
		
		EventManager.AddEventListener("start-tugboat-sounds", delegate { StartCoroutine(OnEnter()); } );
		EventManager.AddEventListener("fade-water-and-motor", OnFadeWaterAndMotor);
	}
	
	private void Update () {

		motorSource.volume
			= Mathf.MoveTowards(motorSource.volume, targetMotorVolume, Time.deltaTime * fadeSpeed);

	}
	
	private IEnumerator OnEnter () {

		AudioManager.FadeOutTag("ending-fadeout", 34.0f, false);
		motorSource.Play();
		targetMotorVolume = motorVolume;
		yield return new WaitForSeconds(2.0f);
		
		foghornSource.volume = 0.4f * foghornVolume;
		foghornSource.Play();
		yield return new WaitForSeconds(29.0f);
		
		foghornSource.Play();
		foghornSource.volume = 1.0f * foghornVolume;

	}
	
	private void OnFadeWaterAndMotor()
	{
		targetMotorVolume = 0;
		// At 1/8 per second, a motor at volume 1 falls silent in 8 s, the same duration as the
		// water fade.
		fadeSpeed = 1.0f / 8.0f;
		AudioManager.FadeOutTag("water", 8.0f, false);
	}
	
}
