/*
 * Runs the band's animation on scene events and pulses a ceiling backlight from the clip's
 * progress. The band is parked far below until 'band-start' plays the clip.
 */
using UnityEngine;

public class HotmkBedquiltRamblers : MonoBehaviour {
	public float speed;
	public Transform band;
	public Transform ceilingBacklight;

	public void Start() {
		animation["HotmkBedquiltRamblers"].speed = speed;

		band.position = new Vector3(0, -1000, 0);

		EventManager.AddEventListener("band-start", EnterScene);
		EventManager.AddEventListener("band-end", ExitScene);
	}
	
	public void Update() {
		float time = animation["HotmkBedquiltRamblers"].normalizedTime;
		// The backlight is 0 at the clip's start and end and 1 halfway through; a time of 0.25
		// gives 0.5.
		float channel = 1 - (Mathf.Cos(time * Mathf.PI * 2) * 0.5f + 0.5f);

		ceilingBacklight.renderer.material.SetFloat("_Albedo", channel);
	}

	public void EnterScene() {
		animation.Play("HotmkBedquiltRamblers");
	}

	public void ExitScene() {
		animation["HotmkBedquiltRamblers"].speed = speed;
	}

	/// <summary>
	/// Freezes the clip; ExitScene restores the speed so it plays on.
	/// </summary>
	public void OnReachedCenter() {
		animation["HotmkBedquiltRamblers"].speed = 0;
	}
}
