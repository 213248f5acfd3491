/*
 * Fades a lamp's mesh, line mesh, light and flare between off and on, with a flicker driven by
 * noise. LampOn and LampOff set the target intensity, as do the Player entering and leaving a
 * trigger. LateUpdate eases toward the target and applies it, but only while the lamp renderer is
 * enabled.
 */
using UnityEngine;

public class JosephLamp : MonoBehaviour {
	protected float intensity;
	protected float intensityTarget;
	protected float intensityVelocity;

	protected Transform lamp;
	protected Transform lampFlare;
	protected Transform lampLight;
	protected Transform lampLines;

	protected Noise1 noise;

	public void Start() {
		lamp = transform.Find("Lamp");
		lampFlare = transform.Find("LampFlare");
		lampLight = transform.Find("LampLight");
		lampLines = transform.Find("LampLines");

		noise = new Noise1(64);
	}

	public void LateUpdate() {
		if (lamp.renderer.enabled) {
			// Flicker
			float flicker = noise.Linear(Time.time * 0.1f);

			// SmoothDamp here uses a 0.5 s smooth time and a maximum speed of 1 per second, so a
			// full fade from 0 to 1 takes at least one second.
			intensity = Mathf.SmoothDamp(intensity, intensityTarget, ref intensityVelocity, 0.5f, 1.0f); //Dampening for lamp animation

			lamp.renderer.material.SetFloat("_Albedo", intensity);
			lampLines.renderer.material.SetFloat("_Albedo", intensity);

			// Flicker is subtracted only from the light and flare. For example, intensity 1 with
			// flicker 0.5 gives a light intensity of 0.45.
			lampLight.light.intensity = intensity * 0.5f - flicker * 0.1f;
			lampFlare.renderer.material.SetFloat("_Albedo", intensity - flicker * 0.1f);
			lampFlare.transform.localScale = new Vector3(1, 1, 1) * lampLight.light.range;
			lampFlare.transform.position = lampLight.transform.position;
			lampFlare.transform.forward = (lampLight.transform.position - Camera.main.transform.position).normalized;
		}
	}

	public void LampOn() {
		intensityTarget = 1.0f;
	}

	public void LampOff() {
		intensityTarget = 0.0f;
	}

	public void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			intensityTarget = 1.0f;
		}
	}

	public void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "Player") {
			intensityTarget = 0.0f;
		}
	}

	public void OnEnable() {
		// On the first enable, OnEnable runs before Start, when the children are still unassigned;
		// this check covers that case.
		if (lamp) {
			lamp.renderer.enabled = true;
			lampLines.renderer.enabled = true;
			lampLight.light.enabled = true;
			lampFlare.renderer.enabled = true;
		}
	}

	public void OnDisable() {
		if (lamp) lamp.renderer.enabled = false;
		if (lampLines) lampLines.renderer.enabled = false;
		if (lampLight) lampLight.light.enabled = false;
		if (lampFlare) lampFlare.renderer.enabled = false;
	}
}
