/*
 * Animates the campfire every frame. A slowly sampled noise value makes the lights, the glow and
 * the firewood emission flicker. The shared darkness value from DistilleryStaging widens the
 * light's range and brightens the flames and the glow.
 */
using UnityEngine;

public class DistilleryCampfire : MonoBehaviour {
	public CharacterManager doolittle;

	public Light campfireLight;
	public Light campfireLightCharacters;
	public Transform backlight;
	public Transform glow;
	public Transform flames;
	public Transform embers;
	public Transform firewood;
	
	[HideInInspector]
	public float blend;
	[HideInInspector]
	public float blendTarget;
	
	protected Noise1 glowNoise;
	protected float blendVelocity;
		
	public void Start() {
		glowNoise = new Noise1(32);
	}
	
	public void LateUpdate() {
		// Glow animation
		float factor = glowNoise.Cubic(Time.time * 0.1f);
		
		// At darkness 0 the range is 10 and the base intensity is 2. At darkness 1 the range is 30
		// and the intensity is 1, and either way the noise factor scales it by 0.8 to 1.
		campfireLight.range = Mathf.Lerp(10.0f, 30.0f, DistilleryStaging.main.darkness);
		campfireLight.intensity = Mathf.Lerp(2.0f, 1.0f, DistilleryStaging.main.darkness) * Mathf.Lerp(0.8f, 1.0f, factor);
		campfireLightCharacters.intensity = Mathf.Lerp(1.5f, 2.0f, factor);
		glow.renderer.material.SetFloat("_Albedo", Mathf.Lerp(0.8f, 1.0f, factor) * Mathf.Lerp(0.5f, 1.0f, DistilleryStaging.main.darkness));
		flames.renderer.material.SetFloat("_Albedo", Mathf.Lerp(0.2f, 1.0f, DistilleryStaging.main.darkness));
		firewood.renderer.material.SetFloat("_Emit", factor / 2.0f);
	}
}
