/*
 * Drives the two scene lights and the backdrop brightness every frame. The main light's colour
 * drifts between two colours on slow noise, dips briefly each time "vector-glitch-peak" fires, and
 * cross-fades with the low light as lightTime moves toward a target set by the Z and X debug keys.
 * Update reads XanaduNoise.main and XanaduDisplay.main every frame, so both must exist by then.
 */
using UnityEngine;

public class XanaduLighting : MonoBehaviour
{
	public static XanaduLighting main;
	
	public Light mainLight;
	public Light lowLight;

	public Color lowLightColor;
	public Color highLightColor;

	public Transform backdrop;
	public Transform backdropLines;
	public Transform backdropFire;

	protected Noise1 noise;
	protected Noise1 noiseFast;
	protected float glitchLevel;
	protected float glitchLevelVelocity;
	protected float mainLightIntensity;
	protected float lowLightIntensity;
	
	protected float lightTime;
	protected float lightTimeTarget;
	
	private void Awake()
	{
		if (!main)
		{
			main = this;
		}
	}
	
	public void Start()
	{
		noise = new Noise1(64);
		noiseFast = new Noise1(64);
		// Inspector intensities are kept as baselines, since Update overwrites the live values
		// every frame.
		mainLightIntensity = mainLight.intensity;
		lowLightIntensity = lowLight.intensity;
		EventManager.AddEventListener("vector-glitch-peak", OnGlitchPeak);
		
		DebugManager.main.AddKey(KeyCode.Z, MainLights);
		DebugManager.main.AddKey(KeyCode.X, LowLights);
	}
	
	public void Update()
	{	
		// The glitch eases back to 0 with about half a second of smoothing, and OnGlitchPeak snaps
		// it back to 1.
		glitchLevel = Mathf.SmoothDamp(glitchLevel,0, ref glitchLevelVelocity, 0.5f);
		
		float a = noise.Cubic(Time.time * 0.01f);
		float b = (noise.Cubic(Time.time * 0.1f) * 2 - 1) * 0.2f;

		// Color.Lerp clamps a + b to the 0..1 range, so an overshoot just holds at one end colour.
		Color c = Color.Lerp(lowLightColor, highLightColor, a + b);
		
		mainLight.color = c;
		mainLight.intensity = mainLightIntensity - (glitchLevel * 0.05f * XanaduNoise.main.noiseLevel);
		
		// Returning to main lights (target 0) takes 4 s at 0.25 per second, and going to low
		// lights (target 1) takes 10 s at 0.1 per second.
		lightTime = Mathf.MoveTowards(lightTime, lightTimeTarget, Time.deltaTime * (lightTimeTarget == 0 ? 0.25f : 0.1f));
		float n = Lerp.EaseInOut(0,1, lightTime, 0,1);
		// At n = 1 the main light drops to 10% of its glitched intensity.
		mainLight.intensity *= Mathf.Lerp(0.1f,1, 1-n);
		
		// Flickers between 90% and 100% of the n-scaled baseline, with a period of 0.5 units of
		// beamTime.
		lowLight.intensity = lowLightIntensity * n * Mathf.Lerp(0.9f,1,Mathf.Sin(XanaduDisplay.main.beamTime * 3.1415f * 4) * 0.5f + 0.5f);
		
		float d = Mathf.Lerp(0.25f, 1, n);
		backdrop.renderer.material.SetFloat("_Albedo", d);
		backdropLines.renderer.material.SetFloat("_Albedo", d);
		backdropFire.renderer.material.SetFloat("_Albedo", d);
	}
	
	public void MainLights()
	{
		lightTimeTarget = 0;
	}
	
	public void LowLights()
	{
		lightTimeTarget = 1;
	}
	
	public void OnGlitchPeak()
	{
		glitchLevel = 1;
	}
}
