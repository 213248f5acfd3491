/*
 * Imitates the light of a TV. A coroutine picks a random colour and brightness every one to five
 * seconds. Each frame, two noise sources then vary the light's intensity around that brightness.
 */
using UnityEngine;
using System.Collections;

public class ForestKitchenTvShow : MonoBehaviour 
{
	public Noise1 flicker, flutter;
	public Light tvLight;
	protected Color sceneColor;
	protected float sceneLuminance;

	public Color[] colors;
	protected float[] luminances;
	
	public void Start()
	{
		flicker = new Noise1(2);

		flicker.samples[0] = 0f;
		flicker.samples[1] = 1f;

		flutter = new Noise1(32);

		luminances = new float[3];
		luminances[0] = 0.5f;
		luminances[1] = 0.75f;
		luminances[2] = 1.0f;

		StartCoroutine(CutScene());
	}
	
	public void Update()
	{
		float fs = flicker.Linear(Time.time * 25f);
		float fl = flutter.Linear(Time.time * 0.05f);
		
		// Each factor lies between 0.8 and 1, so intensity ranges from 0.64 to 1 times
		// sceneLuminance; at a luminance of 0.5 that gives 0.32 to 0.5.
		float intensity = Mathf.Lerp(0.8f, 1f, fs) * Mathf.Lerp(0.8f, 1f, fl) * sceneLuminance;
		tvLight.intensity = intensity;
		tvLight.color = sceneColor;
	}

	public IEnumerator CutScene()
	{
		while (true)
		{
			// colors needs at least one entry set in the Inspector.
			sceneColor = colors[(int)(Random.value * colors.Length)];
			sceneLuminance = luminances[(int)(Random.value * luminances.Length)];
			// The int overload of Random.Range leaves out its maximum, so each wait is a whole 1
			// to 5 seconds.
			yield return new WaitForSeconds(Random.Range(1, 6));
		}
	}
}
