/*
 * Plays a flap clip once per cycle of a Time.time clock and stays silent while road sounds are
 * faded out.
 */
using UnityEngine;

public class OverworldJulianSounds : MonoBehaviour { 
	public AudioClip flapClip;
	
	public float flapVolume = 1;
	public float flapTimescale = 1;
	public float flapTimephase;
	
	protected bool flapHit;

	private bool playSounds = true;
	
	private void Start() {
		EventManager.AddEventListener("fade-out-road-sounds", () => {
			playSounds = false;
		});
		
		EventManager.AddEventListener("restore-road-sounds", () => {
			playSounds = true;
		});
	}
	
	public void Update () {
		// test for time crossing the 0 threshold on the cycle
		float time = Mathf.Repeat(Time.time * (-flapTimescale * 5f) / (Mathf.PI * 2f) - flapTimephase, 1f);
		
		if (time < 0.1f && !flapHit) {
			Flap();
			
			flapHit = true;
		}
		
		if (time > 0.9f) {
			flapHit = false;
		}
	}
	
	public void Flap () {
		if(playSounds) {
			AudioSource.PlayClipAtPoint(flapClip, transform.position, flapVolume);
		}
	}
}
