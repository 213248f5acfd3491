/*
 * Simulates a TV screen's brightness. While the TV is on, the albedo is the product of a fast
 * flicker, a slow flutter and a scene level chosen at random every 1 or 2 s. Switching it off sets
 * a dim albedo of 0.1. Start calls OnTvOff, so the screen begins dim.
 */
using UnityEngine;
using System.Collections;

public class BureauTvShow : MonoBehaviour {
	
	public Noise1 flicker;
	public Noise1 flutter;
	bool tvOn = false;
	protected float sceneLuminance;
	protected float[] luminances;
	
	public void Start () {
		flicker = new Noise1(2);
		flicker.samples[0] = 0.0f;
		flicker.samples[1] = 1.0f;
		flutter = new Noise1(32);
		luminances = new float[3];
		luminances[0] = 0.5f;
		luminances[1] = 0.75f;
		luminances[2] = 1.0f;
		EventManager.AddEventListener("tv-on", OnTvOn);
		EventManager.AddEventListener("tv-off", OnTvOff);
		OnTvOff();
	}
	
	public void Update () {
		if ( tvOn ) {
			float flickerBlend = flicker.Linear(Time.time * 25.0f);
			float flutterBlend = flutter.Linear(Time.time * 0.1f);
			// Example: flicker 0.5, flutter 0 and a scene level of 0.75 give 0.9 × 0.6 × 0.75 =
			// 0.405.
			float luminance = Mathf.Lerp(0.8f, 1.0f, flickerBlend)
				* Mathf.Lerp(0.6f, 1.0f, flutterBlend) * sceneLuminance;
			renderer.material.SetFloat("_Albedo", luminance);
		}
	}
	
	public IEnumerator CutScene () {
		// The loop ends once tvOn is false, and each tv-on starts a new loop.
		while ( tvOn ) {
			sceneLuminance = luminances[(int)(Random.value * 3)];
			// Random.Range with integer arguments excludes the maximum, so each wait lasts 1 or 2
			// s.
			yield return new WaitForSeconds(Random.Range(1, 3));
		}
		yield return null;
	}
	
	void OnTvOff () {
		tvOn = false;
		renderer.material.SetFloat("_Albedo", 0.1f);
	}
	
	void OnTvOn () {
		tvOn = true;
		StartCoroutine(CutScene());
	}
	
}
