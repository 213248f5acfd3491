/*
 * Drives the distillery scene's lights, haze and ambient sound each frame from where the player is
 * and how far the pew has risen. The trigger callbacks set havePlayerInChurch and
 * havePlayerOutside, and FixedUpdate clears them, so they stay true only while a callback keeps
 * setting them again. Update switches between the underground and outside states when the shannon
 * character crosses height 40. It then eases the haze, fades the lights by pew elevation and bloom
 * distance, and layers a slowly moving darkness with noise and flicker on top. The darkness target
 * is kept in the distillery-darkness game variable as a whole percentage and restored in Start.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class DistilleryStaging : MonoBehaviour {
	
	/// <summary>
	/// Only the first instance to run Awake sets this; later instances leave it alone.
	/// </summary>
	public static DistilleryStaging main;
	
	// Characters
	public CharacterManager shannon;
	public CharacterManager conway;
	public CharacterManager doolittle;

	public Light mainLight;
	public Light churchLight;
	public Light reflectionLight;
	public Light specularLight;

	public Transform outsideHaze;
	public Transform outsideChurch;
	public Transform outsideChurchPew;
	public Transform outsideChurchLines;

	public Transform insidePew;
	public Transform insidePewShadow;
	public Transform ceilingKnockout;

	public Transform churchShadowFill;

	public Transform[] reflections;

	public Color darkColor;

	// Darkness cycling
	[HideInInspector]
	public float darkness;
	/// <summary>
	/// darkness moves toward this at 1/30 per second, so a full change from 0 to 1 takes 30
	/// seconds.
	/// </summary>
	public float darknessTarget;

	protected bool havePlayerInChurch;
	protected bool havePlayerOutside;

	protected bool playerUnderground;

	protected float outsideIntensity;
	protected float outsideIntensityTarget;
	/// <summary>
	/// Velocity state that Maths.AccelerateTowards reads and updates by ref from one frame to the
	/// next.
	/// </summary>
	protected float outsideIntensityVelocity;

	protected float churchLightIntensity;
	/// <summary>
	/// The inspector intensities are captured in Start and used as the full-brightness values that
	/// the elevation and bloom steps scale from.
	/// </summary>
	protected float mainLightIntensity;

	protected Noise1 darkNoiseClouds;
	protected Noise1 darkNoiseFlicker;

	public void Awake () {
		if (!main) main = this;
	}

	public void Start () {

		// Store values
		mainLightIntensity = mainLight.intensity;
		churchLightIntensity = churchLight.intensity;

		// Check if the player is underground
		playerUnderground = shannon.transform.position.y < 40.0f && !havePlayerOutside;
		if (playerUnderground) {
			SetUndergroundState();
		} else {
			SetOutsideState();
		}

		// Generate randomness
		darkNoiseClouds = new Noise1(64);
		// The flicker samples are binary: each of the 64 is 1 with about a 20% chance and 0
		// otherwise. The cloud noise is left as constructed.
		darkNoiseFlicker = new Noise1(64);
		for (int i=0; i<64; i++) {
			if (Random.value > 0.8f) {
				darkNoiseFlicker.samples[i] = 1;
			} else {
				darkNoiseFlicker.samples[i] = 0;
			}
		}

		EventManager.AddEventListener("pew-reached-bottom", LoadSounds);
		EventManager.AddEventListener("set-underground-state", LoadSounds);

		EventManager.AddEventListener("total-darkness", () => IncreaseDarknessTo(1));
		EventManager.AddEventListener("ensure-darken-lights", EnsureDarkness);

		// The game variable holds a percentage, so "75" restores darkness 0.75. Because darkness
		// starts equal to its target, no fade runs on load.
		darkness = darknessTarget = GameStateManager.main.GetGameVar("distillery-darkness").ToInteger() / 100.0f;
	}

	/// <summary>
	/// Update changes volumes only once peripherySound is non-null, so nothing is adjusted until
	/// one of these two events has fired.
	/// </summary>
	public void LoadSounds () {
		insideSound = AudioEventManager.main.GetClip("inside");
		peripherySound = AudioEventManager.main.GetClip("periphery");
	}
	
	public void Update () {

		// Let sounds dissapear
		if (DistilleryEnding.main.endingHasStarted) {
			AudioEventManager.main.RemoveClip("inside");
			AudioEventManager.main.RemoveClip("periphery");
		
			insideSound = null;
			peripherySound = null;

			return;
		}

		// Comparing against last frame's value makes each state switch run once per crossing
		// rather than every frame.
		bool playerWasUnderground = playerUnderground;
		playerUnderground = shannon.transform.position.y < 40.0f && !havePlayerOutside;

		if (playerUnderground && !playerWasUnderground) {
			SetUndergroundState();
		}
		if (!playerUnderground && playerWasUnderground) {
			SetOutsideState();
		}

		// Logic on the surface
		if (havePlayerInChurch || playerUnderground) {
			outsideIntensityTarget = 1;
		} else {
			outsideIntensityTarget = 0;
		}

		// Apply some easing at the end of the intensity
		outsideIntensity = Maths.AccelerateTowards(outsideIntensity, outsideIntensityTarget, ref outsideIntensityVelocity, 0.2f, 0.2f);
		outsideHaze.renderer.material.SetFloat("_Alpha", outsideIntensity);

		// The renderer is hidden only at exactly zero alpha and enabled only when it changes
		// state. The light toggles below follow the same pattern.
		if (outsideIntensity == 0 && outsideHaze.renderer.enabled) {
			outsideHaze.renderer.enabled = false;
		}
		if (outsideIntensity > 0 && !outsideHaze.renderer.enabled) {
			outsideHaze.renderer.enabled = true;
		}

		// More subtle versions for the structures
		float structuresBlend = Mathf.Lerp(0.1f, 0.5f, outsideIntensity);
		outsideChurch.renderer.material.SetFloat("_Albedo", structuresBlend);
		outsideChurchPew.renderer.material.SetFloat("_Albedo", structuresBlend);
		outsideChurchLines.renderer.material.SetFloat("_Albedo", structuresBlend);

		// Darken the church light based on elevation
		float churchIntensity = outsideIntensity * Lerp.Linear(0.0f, 1.0f, DistilleryPew.main.elevationNormalized, 0.8f, 0.1f);
		churchLight.intensity = Mathf.Lerp(0, churchLightIntensity, churchIntensity);

		if (churchLight.intensity == 0 && churchLight.enabled) {
			churchLight.enabled = false;
		}
		if (churchLight.intensity > 0 && !churchLight.enabled) {
			churchLight.enabled = true;
		}

		if (havePlayerInChurch || playerUnderground) {
			conwaySkeletonLight.gameObject.SetActive(true);
		} else {
			conwaySkeletonLight.gameObject.SetActive(false);
		}

		// Darken the sunlight based on elevation
		float mainIntensity = Lerp.Linear(1.0f, 0.0f, DistilleryPew.main.elevationNormalized, 0.7f, 0.25f);
		mainLight.intensity = Mathf.Lerp(0, mainLightIntensity, mainIntensity);

		// Bloom the main light with distance from its origin
		float bloomTarget = Mathf.Max(Vector3.Distance(DistilleryCameraRig.main.doolittleActor.transform.position, mainLightBloomOrigin.position) - mainLightBloomMinDistance, 0) / (mainLightBloomMaxDistance - mainLightBloomMinDistance);
		// A faster shuttle moves the step speed toward the min factor. At a third of normalized
		// speed or more, in either direction, it uses the min factor fully.
		float bloomSpeed = Mathf.Lerp(mainLightBloomMaxSpeedFactor, mainLightBloomMinSpeedFactor, Mathf.Clamp01(Mathf.Abs(DistilleryShuttle.main.normalizedSpeed * 3)));
		mainLightBloom = Mathf.MoveTowards(mainLightBloom, bloomTarget, Time.deltaTime * bloomSpeed);
		// SmoothDamp with a one-second smoothing time makes the damped value lag behind the
		// stepped bloom.
		mainLightBloomDamped = Mathf.SmoothDamp(mainLightBloomDamped, mainLightBloom, ref mainLightBloomVelocity, 1.0f);
		// The main and reflection lights share an eased value between the base intensity and the
		// base intensity times mainLightBloomFactor.
		mainLight.intensity = reflectionLight.intensity = Lerp.EaseInOut(mainLightIntensity, mainLightIntensity * mainLightBloomFactor, mainLightBloomDamped);

		if (mainLight.intensity == 0 && mainLight.enabled) {
			mainLight.enabled = false;
		}
		if (mainLight.intensity > 0 && !mainLight.enabled) {
			mainLight.enabled = true;
		}

		// Move the specular light with the camera pivot
		specularLight.transform.localPosition = new Vector3(Mathf.Lerp(0, -20, DistilleryCameraRig.main.pivot * 0.5f + 0.5f), 0, 0);
		specularLight.intensity = mainLight.intensity * 0.5f;

		// Set the side cull so _something_ is lit
		bool cullSide = DistilleryPew.main.elevationNormalized != 0 && DistilleryPew.main.elevationNormalized != 1;
		if (ceilingKnockout.renderer.enabled && !cullSide) {
			ceilingKnockout.renderer.enabled = false;
		}
		if (!ceilingKnockout.renderer.enabled && cullSide) {
			ceilingKnockout.renderer.enabled = true;
		}

		// Fill the shadows in when outside
		bool cullShadow = DistilleryPew.main.elevationNormalized == 1;
		if (churchShadowFill.renderer.enabled && !cullShadow) {
			churchShadowFill.renderer.enabled = false;
		}
		if (!churchShadowFill.renderer.enabled && cullShadow) {
			churchShadowFill.renderer.enabled = true;
		}

		// LoadSounds sets insideSound together with peripherySound, so both are used under this
		// single check.
		if (peripherySound != null) {
			if (DistilleryPew.main.elevationNormalized == 0) {
				// Reduce volume of peripheral sounds and vice versa
				float doolittlePosZ = Mathf.Clamp01(doolittle.transform.position.z / 100.0f);
				
				peripherySound.SetVolume(Mathf.Clamp01(doolittlePosZ+darkness));
				insideSound.SetVolume((1 - doolittlePosZ) * Mathf.Lerp(1.0f, 0.5f, darkness));
			} else {
				peripherySound.SetVolume(0);
			}
		}

		// Do darkness cycling
		darkness = Mathf.MoveTowards(darkness, darknessTarget, Time.deltaTime * (1.0f/30.0f));
		// Every step below runs only when darkness is above zero. At zero the colors, range and
		// emission keep their last values.
		if (darkness > 0) {

			// Get a random intensity
			float noiseDarkness = darkness;

			// Because Mathf.Lerp clamps, the cloud factor stays within 0.8..1 and the fast sine
			// flicker within 0.95..1.
			float samples = Mathf.Lerp(0.8f, 1.0f, darkNoiseClouds.Cubic(Time.time * 0.01f));
			float flicker = Mathf.Lerp(1.0f, 0.95f, (Mathf.Sin(Time.time * 150) * 0.5f + 0.5f) * darkNoiseFlicker.Cosine(Time.time * 0.05f));

			// Dim lights based on darkness
			float colorDarkness = noiseDarkness;
			if (darkness > 0.5f) {
				// Above half darkness, shuttle lights below full pull the tint back. Darkness 0.8
				// with lights 0.4 gives 0.8 - 0.3 = 0.5.
				colorDarkness -= (1.0f - DistilleryShuttle.main.lights) * 0.5f;
			}

			mainLight.color = reflectionLight.color = specularLight.color = Color.Lerp(Color.white, darkColor, colorDarkness);

			// Lights with range start to move in too
			float rangeBlend = Mathf.Lerp(darkness, 0, mainLightBloomDamped);
			mainLight.range = Mathf.Lerp(180, 100, rangeBlend);

			// Both factors multiply the bloom intensity set above, so darkness only ever dims it.
			mainLight.intensity *= Mathf.Lerp(1.0f, samples, darkness); // Darkness lower noise factor
			mainLight.intensity *= Mathf.Lerp(1.0f, flicker, rangeBlend); // Outer flickering

			// As darkness grows, the specular light falls from half to an eighth of the main
			// intensity.
			specularLight.intensity = Mathf.Lerp(mainLight.intensity * 0.5f, mainLight.intensity * 0.125f, darkness);
			reflectionLight.intensity = mainLight.intensity;

			// Dim the reflections
			foreach (Transform transform in reflections) {
				// Reflection emission falls from 0.5 at no darkness to 0 at full darkness.
				transform.renderer.material.SetFloat("_Emit", Mathf.Lerp(0.5f, 0, darkness));
			}
		}
	}

	public void FixedUpdate () {
		// Clears the presence flags so that only a later stay callback can set them again.
		havePlayerInChurch = false;
		havePlayerOutside = false;
	}

	public void OnTriggerStayChurch (Collider other) {
		if (other.tag == "Player") {
			havePlayerInChurch = true;
		}
	}

	public void OnTriggerEnterChurch (Collider other) {
		if (other.tag == "Player") {
			// Entering the church fades in the ominous-church sound and lowers the outside sound
			// to 0.5. Leaving reverses both changes.
			AudioEventManager.main.FadeIn("ominous-church", 0.1f);
			AudioEventManager.main.FadeTo("outside", 0.5f, 0.5f);
			// Start church sounds
			// Fade out birds sounds
		}
	}

	public void OnTriggerExitChurch (Collider other) {
		if (other.tag == "Player") {
			AudioEventManager.main.FadeOut("ominous-church", 0.2f, true);
			AudioEventManager.main.FadeTo("outside", 1, 0.5f);
			// Stop church sounds
			// Fade in birds
		}
	}

	public void OnTriggerStayOutside (Collider other) {
		if (other.tag == "Player") {
			havePlayerOutside = true;
		}
	}

	/// <summary>
	/// Shows the surface variants: tint blend 0.9, tint cameras on, the outside pew shown, mesh
	/// trails off, and the inside pew and its shadow hidden. SetUndergroundState reverses each of
	/// these steps.
	/// </summary>
	public void SetOutsideState () {
		foreach (Transform transform in tintObjects) {
			transform.renderer.material.SetFloat("_TintBlend", 0.9f);
		}
		foreach (Transform transform in tintCameras) {
			transform.gameObject.SetActive(true);
		}

		outsideChurchPew.renderer.enabled = true;

		foreach (MeshTrail meshTrail in conwayMeshTrails) {
			meshTrail.enabled = false;
		}

		insidePew.gameObject.SetActive(false);
		insidePewShadow.gameObject.SetActive(false);

		// Wait for crystalized color
		StartCoroutine(TimeUtils.DelayOneFrame(()=>{
			EventManager.TriggerEvent("disable-underground-sounds");
			EventManager.TriggerEvent("enable-surface-sounds");
		}));
	}

	public void SetUndergroundState () {
		foreach (Transform transform in tintObjects) {
			transform.renderer.material.SetFloat("_TintBlend", 0);
		}
		foreach (Transform transform in tintCameras) {
			transform.gameObject.SetActive(false);
		}

		outsideChurchPew.renderer.enabled = false;

		foreach (MeshTrail meshTrail in conwayMeshTrails) {
			meshTrail.enabled = true;
		}

		insidePew.gameObject.SetActive(true);
		insidePewShadow.gameObject.SetActive(true);

		// Wait for crystalized color
		StartCoroutine(TimeUtils.DelayOneFrame(()=>{
			EventManager.TriggerEvent("disable-surface-sounds");
			EventManager.TriggerEvent("enable-underground-sounds");
		}));
	}

	public Transform conwaySkeletonLight;

	protected PlayingAudioEventClip insideSound;
	protected PlayingAudioEventClip peripherySound;

	public Material[] sharedTintMaterials;
	public Transform[] tintCameras;
	public Transform[] tintObjects;

	public MeshTrail[] conwayMeshTrails;

	/// <summary>
	/// Only raises the target, never lowers it, and stores it in the distillery-darkness game variable.
	/// </summary>
	public void IncreaseDarknessTo (float v) {
		// Stored as a truncated whole percentage, so 0.756 is saved as "75".
		darknessTarget = Mathf.Max(darknessTarget, v);

		GameStateManager.main.SetGameVar("distillery-darkness", ((int)(darknessTarget*100)).ToString());
	}

	public void IncrementDarkness (float v) {
		// Clamped to 0..1, so a negative v lowers the target, unlike IncreaseDarknessTo.
		darknessTarget = Mathf.Clamp01(darknessTarget + v);

		GameStateManager.main.SetGameVar("distillery-darkness", ((int)(darknessTarget*100)).ToString());
	}

	// This is called when you dismount the pew after an event that assumes you could have entered the tape event
	private void EnsureDarkness () {
		// Don't only ensure darkness if not dark enough
		if (darknessTarget < 0.75f) {
			IncreaseDarknessTo(0.75f);
		}
	}
	
	/// <summary>
	/// Bloom tuning: at full bloom the base intensity is multiplied by the factor. The min and max
	/// distances define the 0..1 span, and the speed factors are per-second step rates.
	/// </summary>
	public float mainLightBloomFactor;
	public Transform mainLightBloomOrigin;
	public float mainLightBloomMinDistance;
	public float mainLightBloomMaxDistance;
	public float mainLightBloomMinSpeedFactor;
	public float mainLightBloomMaxSpeedFactor;

	/// <summary>
	/// Bloom state carried between frames: the stepped value, its damped copy and SmoothDamp's
	/// velocity.
	/// </summary>
	protected float mainLightBloom;
	protected float mainLightBloomDamped;
	protected float mainLightBloomVelocity;
}
