/*
 * Maps BarCeiling.main.time onto the bar's lighting state each frame. UpdateSky shows the sky
 * objects while that time is above zero. UpdateOutside fades the outside scenery by the camera's
 * sideways offset. UpdateLighting turns the time into lightTime, which swaps the main light
 * between overhead and stage setups and fades glows, props and the performers. Start hides the sky
 * and fades in the room audio, and the end-scene event quits three seconds later.
 */
using UnityEngine;

public class BarStaging : MonoBehaviour {
	
	public static BarStaging main;
	
	public Light mainLight;
	public Light windowLight;
	public Light junebugLight;
	public float lightTime;
	
	public Transform outside;
	public Transform outsideGlow;
	public Transform outsideLines;
	public Transform outsideTrees;
	
	public Transform stageLights;
	public Transform stageLightGlow;
	public Transform christmasLights;
	public Transform christmasLightsGlow;
	public Transform[] ceilingLights;
	
	public Transform skyBlackout;
	public Transform[] skyElements;

	public Transform junebugGlow;
	public Transform foregroundGlow;
	
	public Transform junebugDress;

	public Transform overheadLightTransform;
	public Transform stageLightTransform;
	
	public Color overheadLightColor;
	public Color stageLightColor;
	
	public float overheadLightRange;
	public float stageLightRange;
	
	public float overheadLightIntensity;
	public float stageLightIntensity;
	public float dimmedLightIntensity;
	public float junebugLightIntensity;
	
	protected bool skyActive;
	
	public void Awake() {
		if (!main)
			main = this;
	}

	public void Start() {
		foreach (Transform t in skyElements) {
			t.gameObject.SetActive(false);
		}
		
		EventManager.AddEventListener("end-scene", new System.Action(OnEndScene), false);
		
		AudioEventManager.main.FadeIn("neon-signs", 0.5f);
		AudioEventManager.main.FadeIn("bar-room-tone", 0.5f);
	}

	public void Update() {
		Debug();
		
		UpdateSky();
		UpdateOutside();
		UpdateLighting();
	}
	
	public void UpdateSky() {
		
		// Toggle sky elements on and off
		if (BarCeiling.main.time > 0.0f && !skyActive) {
			foreach (Transform t in skyElements) {
				t.gameObject.SetActive(true);
			}
			skyActive = true;
		}
		
		if (BarCeiling.main.time == 0.0f && skyActive) {
			foreach (Transform t in skyElements) {
				t.gameObject.SetActive(false);
			}
			skyActive = false;
		}
		
		// Update skybox rendering
		skyBlackout.localPosition = new Vector3(0.0f, Mathf.Lerp(0.0f, 30.0f, BarCeiling.main.time), 0.0f);
		Shader.SetGlobalFloat("_BarStarAlpha", BarCeiling.main.time);
	}
	
	public void UpdateOutside() {
		
		// Dividing by 10 maps a camera x of -10..10 onto -1..1, and the absolute value fades both
		// sides alike.
		float offset = Camera.main.transform.localPosition.x/10.0f;
		float alpha = Lerp.EaseInOut(0.0f, 1.0f, Mathf.Clamp01(Mathf.Abs(offset)), 0.25f, 0.75f);
		
		if (alpha == 0 && outside.renderer.enabled) { 
			outside.renderer.enabled = false;
			outsideGlow.renderer.enabled = false;
			outsideLines.renderer.enabled = false;
			outsideTrees.renderer.enabled = false;
		}
		
		// Renderers come back only while the ceiling is not elevated, so once hidden they stay off
		// while it is.
		if (alpha != 0 && !outside.renderer.enabled && !BarCeiling.main.elevated) { 
			outside.renderer.enabled = true;
			outsideGlow.renderer.enabled = true;
			outsideLines.renderer.enabled = true;
			outsideTrees.renderer.enabled = true;
		}
		
		outside.renderer.material.SetFloat("_Albedo", alpha);
		outsideGlow.renderer.material.SetFloat("_Albedo", alpha);
		outsideLines.renderer.material.SetFloat("_Albedo", alpha);
		outsideTrees.renderer.material.SetFloat("_Albedo", alpha);
	}
	
	public void UpdateLighting() {
		
		// Ceiling time 0..0.25 is scaled by 4 for the 0..0.4 range, and 0.25..1 by 4/3 for the
		// 0.4..1 range. For example, 0.625 gives 0.375 * 4/3 = 0.5, halfway from 0.4 to 1.
		if (BarCeiling.main.time < 0.25f) {
			lightTime = Lerp.Linear(0.0f, 0.4f, BarCeiling.main.time*4.0f);
		} else {
			lightTime = Lerp.Linear(0.4f, 1.0f, (BarCeiling.main.time-0.25f)*(4.0f/3.0f));
		}
		
		// The swap from the overhead setup to the stage setup happens at lightTime 0.5, where the
		// cosine intensity below is exactly 0.
		if (lightTime < 0.5f) {
			mainLight.transform.position = overheadLightTransform.position;
			mainLight.range = overheadLightRange;
			mainLight.color = overheadLightColor;
		} else {
			mainLight.transform.position = stageLightTransform.position;
			mainLight.range = stageLightRange;
			mainLight.color = stageLightColor;
		}
		
		float dim = Lerp.EaseInOut(stageLightIntensity, dimmedLightIntensity, BarCeiling.main.time, 0.0f, 0.5f);
		// The cosine gives 1 at lightTime 0, 0 at 0.5 and 1 again at 1. The window light takes the
		// complement times 0.75, so lightTime 0.25 gives main 0.5 and window 0.375.
		mainLight.intensity = Mathf.Cos(lightTime*Mathf.PI*2.0f)*0.5f + 0.5f;
		windowLight.intensity = 1.0f - mainLight.intensity;
		windowLight.intensity *= 0.75f;
		
		// The cosine shape is scaled by a base that moves from the overhead intensity toward the
		// dimmed stage value as lightTime rises.
		mainLight.intensity *= Mathf.Lerp(overheadLightIntensity, dim, lightTime);
		
		// weird animations
		float stageLightAlpha = Lerp.EaseInOut(0.5f, 1.0f, lightTime, 0.5f, 0.5f);
		float junebugLightAlpha = Lerp.EaseInOut(0.0f, 1.0f, lightTime, 0.5f, 0.5f);
		junebugLight.intensity = junebugLightAlpha*junebugLightIntensity;
		junebugDress.renderer.material.SetFloat("_Albedo", junebugLightAlpha);
		stageLights.renderer.material.SetFloat("_Albedo", stageLightAlpha);
		christmasLights.renderer.material.SetFloat("_Albedo", stageLightAlpha);
		stageLights.renderer.material.SetFloat("_Emit", junebugLightAlpha);
		christmasLights.renderer.material.SetFloat("_Emit", junebugLightAlpha);
		stageLightGlow.renderer.material.SetFloat("_Albedo", junebugLightAlpha);
		christmasLightsGlow.renderer.material.SetFloat("_Albedo", junebugLightAlpha);
		junebugGlow.renderer.material.SetFloat("_Alpha", junebugLightAlpha);
		
		float ceilingLightAlpha = Lerp.EaseInOut(1.0f, 0.0f, lightTime, 0.0f, 0.5f);
		
		foreach (Transform t in ceilingLights) {
			t.renderer.material.SetFloat("_Emit", ceilingLightAlpha);
		}
		
		if (lightTime < 0.5f) {
			// While the overhead setup is in use, a fast sine takes up to 0.03 off the intensity
			// each frame.
			mainLight.intensity -= (Mathf.Sin(Time.time*150.0f)*0.5f + 0.5f)*0.03f;
		}
		
		// Toggle some props
		if (lightTime > 0.5f && BarBlocking.main.junebug.agent.enabled) {
			BarBlocking.main.HideJunebugJohnny();
		}
		if (lightTime < 0.5f && !BarBlocking.main.junebug.agent.enabled) {
			BarBlocking.main.ShowJunebugJohnny();
		}
		
		foregroundGlow.renderer.material.SetFloat("_Alpha", ceilingLightAlpha);
		if (ceilingLightAlpha > 0 && !foregroundGlow.renderer.enabled) {
			foregroundGlow.renderer.enabled = true;
		}
		// The glow renderer turns off only when its alpha is exactly 0 and turns on again as soon
		// as the alpha rises.
		if (ceilingLightAlpha == 0 && foregroundGlow.renderer.enabled) {
			foregroundGlow.renderer.enabled = false;
		}
	}
	
	public void Debug() {
	}
	
	private void OnEndScene() {
		
		Actor.suppressAll = true;
		EventManager.TriggerEvent("disable-cursor");
		
		// Quit runs from a coroutine, so it does not happen if this object is destroyed or
		// deactivated within the three seconds.
		StartCoroutine(TimeUtils.Delay(delegate() {
			Application.Quit();
		}, 3.0f));
	}
}
