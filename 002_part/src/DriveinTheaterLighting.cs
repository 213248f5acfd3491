/*
 * Lights the drive-in screen each frame. A fast flicker and a slow flutter noise, scaled by the
 * sceneLuminance that DriveinTheaterFilm sets, drive the active cutscene's material, the screen
 * light and two camera-facing glows. LateUpdate drives the truck and bike headlight materials from
 * the height of two control transforms. The first time both are low, it raises characters-parked
 * once.
 */
using UnityEngine;
using System.Collections;

public class DriveinTheaterLighting : MonoBehaviour
{
	public static DriveinTheaterLighting main;

	public Light screenLight;
	public Light ambientLight;

	[HideInInspector]
	public float sceneLuminance;

	public Transform screen;
	public Transform screenGlow;
	public Transform projectorGlow;
	public Transform neonGlow;
	public Transform truckHeadlight;

	public Transform truckHeadlightControl;

	public Transform bikeHeadlight;
	public Transform bikeHeadlightControl;

	protected Noise1 flicker;
	protected Noise1 flutter;
	protected float[] luminances;
	protected float screenLightIntensity;
	protected bool headlightsOff = false;

	public void Awake()
	{
		if (!main)
			main = this;
	}

	public void Start()
	{
		flicker = new Noise1 (2);
		flicker.samples [0] = 0f;
		flicker.samples [1] = 1f;
		flutter = new Noise1 (32);
		luminances = new float[3];
		luminances [0] = 0.65f;
		luminances [1] = 0.8f;
		luminances [2] = 1f;
		// Inspector intensity, kept as the full-brightness value that Update scales.
		screenLightIntensity = screenLight.intensity;
	}

	public void Update()
	{
		float flickVal = flicker.Linear (Time.time * 50f);
		float flutVal = flutter.Linear (Time.time * 0.1f);
		// Mathf.Lerp clamps its input, so the flicker factor stays in 0.9..1 and the flutter
		// factor in 0.6..1.
		float val = Mathf.Lerp (0.9f, 1f, flickVal) * Mathf.Lerp (0.6f, 1f, flutVal) * sceneLuminance;
		DriveinTheaterFilm.main.currentScene.gameObject.renderer.material.SetFloat ("_Albedo", val);
		screenLight.intensity = screenLightIntensity * val;

		// Glow strength from the camera's direction as seen from the world origin: 1 when straight
		// along +Z, 0 at 90 degrees or beyond; at 60 degrees off the axis it is 0.5.
		float d = Mathf.Clamp01 (Vector3.Dot (Vector3.forward, Camera.main.transform.position.normalized));
		screenGlow.LookAt (Camera.main.transform.position);
		screenGlow.renderer.material.SetFloat ("_Albedo", d * val);

		// Same test for the projector, measured from the projector and along -Z.
		d = Mathf.Clamp01 (Vector3.Dot (-Vector3.forward, (Camera.main.transform.position - projectorGlow.position).normalized));
		projectorGlow.LookAt (Camera.main.transform.position);
		projectorGlow.renderer.material.SetFloat ("_Albedo", d * val);

		neonGlow.LookAt (Camera.main.transform.position);
	}

	public void LateUpdate()
	{
		truckHeadlight.renderer.material.SetFloat("_Albedo", truckHeadlightControl.localPosition.y);
		bikeHeadlight.renderer.material.SetFloat("_Albedo", bikeHeadlightControl.localPosition.y);

		// headlightsOff latches, so the event fires once, the first time both controls are below
		// 0.25.
		if (!headlightsOff)
		{
			if (truckHeadlightControl.localPosition.y < 0.25f)
			{
				if (bikeHeadlightControl.localPosition.y < 0.25f)
				{
					headlightsOff = true;
					EventManager.TriggerEvent ("characters-parked");
				}
			}
		}
	}
	
	public IEnumerator CutScene()
	{
		while (true)
		{
			sceneLuminance = luminances [(int)(Random.value * 3f)];
			// Waits 1 to 4 whole seconds, since integer Random.Range excludes 5.
			yield return new WaitForSeconds (Random.Range (1, 5));
		}
	}
}
