/*
 * Drives a lamp's light and flare each frame from the public intensity. It subtracts a slowly
 * drifting noise flicker from both and keeps the flare on the light, turned along the
 * camera-to-light line. Start must run before LateUpdate because it finds both children and builds
 * the noise.
 */
using UnityEngine;

public class GasStationConwayLamp : MonoBehaviour {
	
	/// <summary>
	/// Only the first instance to wake claims this; later instances leave it unchanged.
	/// </summary>
	public static GasStationConwayLamp main;
	public float intensity;
	[HideInInspector]
	public Transform lampLight;
	
	protected Transform lampFlare;
	protected Noise1 noise;
	
	public GasStationConwayLamp() {
	}
	
	public void Awake() {
		if (!main) {
			main = this;
		}
	}

	public void Start() {
		lampLight = transform.Find("LampLight");
		lampFlare = transform.Find("LampFlare");
		noise = new Noise1(64);
	}
	
	public void LateUpdate() {
		
		float flickerOffset = noise.Linear(Time.time * 0.1f);

		// The light gets half the intensity and the flare's _Albedo gets the full amount, both
		// lowered by the same flicker term.
		lampLight.light.intensity = intensity * 0.5f - flickerOffset * 0.1f;

		lampFlare.renderer.material.SetFloat("_Albedo", intensity - flickerOffset * 0.1f);
		// The flare's size follows the light's reach, so a range of 4 gives a scale of (4, 4, 4).
		lampFlare.transform.localScale = new Vector3(1, 1, 1) * lampLight.light.range;
		
		lampFlare.transform.position = lampLight.transform.position;
		lampFlare.transform.forward = (lampLight.transform.position - Camera.main.transform.position).normalized;
		
	}
	
}
