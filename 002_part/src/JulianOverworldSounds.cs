/*
 * Singleton overworld soundscape: Start opens three looping clips. Each Update modulates the wind
 * from slow noise and crossfades two pads by the bird's distance from this object. It also fires a
 * one-shot flap on a fixed cycle.
 */
using UnityEngine;

public class JulianOverworldSounds : MonoBehaviour
{
	public static JulianOverworldSounds main;
	
	public Transform bird;
	public float flapTimephase;
	
	public AudioClip windClip;
	public AudioClip padClip;
	public AudioClip outerPadClip;
	public AudioClip flapClip;

	public float windVolume = 1;
	public float padVolume = 1;
	public float outerPadVolume = 1;
	public float outerPadPitch = 1;
	public float flapVolume = 1;
	public float flapPitch = 1;
	public float flapTimescale = 1f;
	
	protected Noise1 windNoise;
	protected PlayingSound windSound;
	protected PlayingSound padSound;
	protected PlayingSound outerPadSound;
	protected PlayingSound flapSound;

	protected bool flapHit;
	protected float padBlend;
	protected float padBlendTarget;
	
	public void Awake ()
	{
		if ( !main )
			main = this;
	}

	public void Start ()
	{
	  windNoise = new Noise1( 64 );
	  windSound = AudioManager.PlayClip( windClip, true, windVolume );
	  padSound = AudioManager.PlayClip( padClip, true, padVolume );
	  outerPadSound = AudioManager.PlayClip( outerPadClip, true, outerPadVolume );
	}
	
	public void Update ()
	{
		float wind = windNoise.Cubic( Time.time * 0.005f );
		
		// Lerp clamps its factor, so volume stays between 0.25 and 1 times windVolume and pitch
		// between 0.75 and 1 whatever the noise returns.
		windSound.Volume = Mathf.Lerp( 0.25f, 1, wind ) * windVolume;
		windSound.Pitch = Mathf.Lerp ( 0.75f, 1, wind );
		
		float distance = Vector3.Distance( transform.position, bird.position );
		
		// Within 15 units the inner pad plays and farther out the outer pad; at 0.1 per second a
		// full crossfade takes 10 s.
		if( distance < 15f )
		  padBlendTarget = 0f;
		
		else
		  padBlendTarget = 1f;
		
		padBlend = Mathf.MoveTowards( padBlend, padBlendTarget, Time.deltaTime * 0.1f );
		
		padSound.Volume = Mathf.Lerp ( 1f, 0f, padBlend ) * padVolume;
		outerPadSound.Volume = Mathf.Lerp ( 0f, 1f, padBlend ) * outerPadVolume;
		outerPadSound.Pitch = outerPadPitch;
		
		// Phase falls from 1 toward 0 and wraps, with a period of 2π / (5 × flapTimescale)
		// seconds, about 1.26 s at a timescale of 1.
		float flapTime = Mathf.Repeat( Time.time * -flapTimescale * 5f / Mathf.PI / 2f - flapTimephase, 1f );
		
		// flapHit latches so each cycle flaps once on entering the bottom tenth, and rearms once
		// the wrapped phase passes 0.9.
		if( flapTime < 0.1f && !flapHit )
		{
		  Flap ();
		  flapHit = true;
		}
		
		if( flapTime > 0.9f )
		  flapHit = false;
	}
	
	public void Flap ()
	{
	  flapSound = AudioManager.PlayClip( flapClip, false, flapVolume );
	  flapSound.Pitch = flapPitch;
	}
}
