/*
 * Animates a fire after other updates each frame. Three independent noise channels jitter the
 * shadow-casting light source's local position. A fourth channel dims the glow albedo and the fire
 * light together, and the smoke spins about its local z axis.
 */
using UnityEngine;

public class HotmkFire : MonoBehaviour {
	public float lightSourceSpeed;
	public float lightSourceAmplitude;
	public Transform shadowLightSource;
	
	public float glowSpeed;
	public float glowAmplitude;
	public Transform glow;

	public Light fireLight;
	public float fireLightAmplitude;

	public Transform smoke;
	public float smokeRotateSpeed;
	
	protected Noise1 lightSourceNoiseX;
	protected Noise1 lightSourceNoiseY;
	protected Noise1 lightSourceNoiseZ;
	protected Noise1 glowNoise;
	protected float fireLightIntensity;

	public void Start() {
		lightSourceNoiseX = new Noise1(32);
		lightSourceNoiseY = new Noise1(32);
		lightSourceNoiseZ = new Noise1(32);
		glowNoise = new Noise1(32);

		// The inspector intensity is the ceiling; the noise only subtracts from it.
		fireLightIntensity = fireLight.intensity;
	}

	public void LateUpdate() {
		float x = lightSourceNoiseX.Cubic(Time.time * lightSourceSpeed) * lightSourceAmplitude;
		float y = lightSourceNoiseY.Cubic(Time.time * lightSourceSpeed) * lightSourceAmplitude;
		float z = lightSourceNoiseZ.Cubic(Time.time * lightSourceSpeed) * lightSourceAmplitude; 
		
		float skySightChannel = glowNoise.Cubic(Time.time * glowSpeed);

		shadowLightSource.localPosition = new Vector3(x, y, z);
		// One noise sample drives both, so the glow and the light dim in step. An amplitude of 0.3
		// with a sample of 1 gives an albedo of 0.7.
		glow.renderer.material.SetFloat("_Albedo", 1 - glowAmplitude * skySightChannel);
		fireLight.intensity = fireLightIntensity - fireLightAmplitude * skySightChannel;

		smoke.Rotate(0, 0, Time.deltaTime * smokeRotateSpeed);
	}
}
