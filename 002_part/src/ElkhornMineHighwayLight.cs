/*
 * Varies the attached light around a base intensity by subtracting a slow wave and adding a fast
 * flicker masked by sparse noise.
 */
using UnityEngine;

public class ElkhornMineHighwayLight : MonoBehaviour
{
	#region public members
	
	public float intensity;

	#endregion
	
	#region protected members
	
	protected Noise1 waver;
	protected Noise1 flicker;
	protected Noise1 flickerNoise;

	#endregion
	
	#region public methods
	
	public void Start()
	{
		// Create the noise thingie
		waver = new Noise1(32);
		
		// Create the flicker things
		flicker = new Noise1(2);
		// Two samples 0 and 1 read linearly at a high rate give a rapid on-off ramp.
		flicker.samples[0] = 0;
		flicker.samples[1] = 1;
		
		flickerNoise = new Noise1(32);
		for(int i=0;i<32;i++)
		{
			// About three quarters of the samples are zeroed, so the flicker comes through only
			// where a sample survives.
			if(Random.value > 0.25f) {flickerNoise.samples[i] = 0.0f;}
		}
	}
	
	public void Update()
	{
		// With intensity 1, a wave term of 0.5 and a flicker product of 0, the result is 1 - 0.5 *
		// 0.2 = 0.9.
		light.intensity = intensity - (waver.Cosine(Time.time * 0.01f) * 0.2f) + (flicker.Linear(Time.time * 10) * flickerNoise.Cosine(Time.time * 0.05f) * 0.1f);
	}

	#endregion
}
