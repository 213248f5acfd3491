/*
 * Animates the tram headlight with slow waver and sparse flicker, dimming it while the tram is
 * moving and fading it when it is toggled off. It also chooses which light LineLightGlobal uses as
 * primary. ToggleLight fires an on or off event from the current state, then flips lightEnabled
 * after 0.1 s. Update moves toggleMultiplier toward the new state, which other components read
 * with intensity.
 */
using UnityEngine;
using System.Collections;

public class ElkhornMineTramLight : MonoBehaviour {
	public ElkhornMineTram tram;
	
	[HideInInspector]
	public bool inMotion;


	public float normalizedIntensity {
		get { return light.intensity / maxLightIntensity; }
	}
	public float minLightIntensity = 1.0f;
	public float maxLightIntensity = 1.0f;
	public float minLightRadius = 1.0f;
	public float maxLightRadius = 1.0f;

	public Color minLightColor = Color.white;
	public Color maxLightColor = Color.white;

	[HideInInspector]
	public float intensity = 1.0f;
	/// <summary>
	/// Clock that advances in proportion to power drain and drives the extra in-motion waver.
	/// </summary>
	protected float time;

	protected float dampedPowerDrain;
	protected float dampedPowerDrainVelocity;
	protected float intensityVelocity;

	public Transform backlight;

	public Light secondaryLight;

	protected Noise1 waver;
	protected Noise1 flicker;
	protected Noise1 flickerNoise;
	
	[HideInInspector]
	public float toggleMultiplier = 1.0f;
	[HideInInspector]
	public bool lightEnabled = true;
	
	[HideInInspector]
	public float duckIntensity;
	
	public void Start() {
		waver = new Noise1(32);
		flicker = new Noise1(2);
		flicker.samples[0] = 0.0f;
		flicker.samples[1] = 1.0f;
		flickerNoise = new Noise1(32);
		for (int i = 0; i < 32; i++) {
			// Roughly three quarters of the samples are zeroed, so flicker only shows during
			// occasional stretches.
			if (Random.value > 0.25) {
				flickerNoise.samples[i] = 0;
			}
		}
	}
	
	public void ToggleLight() {
		if(!lightEnabled) {
			// Listeners hear the event before the coroutine flips lightEnabled.
			EventManager.TriggerEvent("tram-light-on");
		} else {
			EventManager.TriggerEvent("tram-light-off");
		}
		StartCoroutine(ToggleLightCoroutine());
	}
	
	public void ToggleLightImmediate() {
		// Immediate variants set the multiplier directly, with no fade and no events.
		lightEnabled = !lightEnabled;
		toggleMultiplier = lightEnabled ? 1 : 0;
	}
	
	public void LightOffImmediate() {
		lightEnabled = false;
		toggleMultiplier = 0.0f;
	}
	
	public void LightOnImmediate() {
		lightEnabled = true;
		toggleMultiplier = 1.0f;
	}
	
	public IEnumerator ToggleLightCoroutine() {
		yield return new WaitForSeconds(0.1f);
		lightEnabled = !lightEnabled;
	}
	
	public void Update() {
		// handle trigger toggling
		toggleMultiplier = Mathf.MoveTowards(toggleMultiplier, lightEnabled ? 1 : 0, Time.deltaTime * (lightEnabled ? 10 : 1));
		
		if(toggleMultiplier > 0.0f) {
			// This light stays primary while any fade remains; only a fully off multiplier hands
			// over to secondaryLight.
			LineLightGlobal.main.primaryLight = light;
		} else {
			LineLightGlobal.main.primaryLight = secondaryLight;
		}
		
		backlight.renderer.material.SetFloat("_Albedo", toggleMultiplier);
	
		// Clamped to [0, tram.maxSpeed], so the clock below advances at most one unit per second.
		float powerDrain = Mathf.Clamp(Mathf.Abs(tram.velocity) + tram.powerDrain, 0, tram.maxSpeed);
		dampedPowerDrain = Mathf.SmoothDamp(
			dampedPowerDrain,
			powerDrain,
			ref dampedPowerDrainVelocity,
			0.1f
		);
		
		inMotion = dampedPowerDrain > 0.01f;
		
		if (!inMotion && dampedPowerDrain > 0.01f) {
			StartMotion();
		}
		if (inMotion && dampedPowerDrain < 0.01f) {
			StopMotion();
		}
		
		time += Time.deltaTime * (dampedPowerDrain / tram.maxSpeed);
		
		// Drops in about 0.05 s when motion starts and recovers over about 1 s after it stops.
		intensity = Mathf.SmoothDamp(
			intensity,
			inMotion ? 0 : 1,
			ref intensityVelocity,
			inMotion ? 0.05f : 1.0f
		);
		
		float t = intensity - waver.Cosine(Time.time * 0.01f) * 0.2f;
		t += flicker.Linear(Time.time * 10.0f) * flickerNoise.Cosine(Time.time * 0.05f) * 0.5f;
				
		// t mixes steady intensity with waver and flicker. Motion subtracts up to 0.5 more,
		// ducking removes up to 10 %, and the toggle fade multiplies by the eased multiplier
		// cubed.
		light.intensity = Mathf.Lerp(minLightIntensity, maxLightIntensity, t);
		light.intensity -= Mathf.Lerp(0, 0.5f, waver.Cosine(time * 0.1f)) * (1 - intensity);;
		
		light.intensity *= 1.0f - Mathf.Lerp(0.0f, 0.1f, duckIntensity);;
		
		// handle fade out
		light.intensity *= Mathf.Pow(Lerp.EaseOut(0, 1, toggleMultiplier, 0.0f, 1.0f), 3.0f);
		light.range = Mathf.Lerp(minLightRadius, maxLightRadius, intensity);
		light.color = Color.Lerp(minLightColor, maxLightColor, t);
	}
	
	protected void StartMotion() {
		animation.Rewind();
		animation.Play("ElkhornMineTramLightDuck");
	}
	
	protected void StopMotion() {
	}
}
