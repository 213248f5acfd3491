/*
 * Jiggles the truck body and pulses the hazard lights: a coroutine resets hazardIntensity to 1
 * each period and Update decays it.
 */
using UnityEngine;
using System.Collections;

public class MuseumTruck : MonoBehaviour
{
	public Transform body;
	public Transform hazards;

	protected Noise1 noise1;
	protected float hazardIntensity;
	
	public float hazardsTimeScale = 1f;

	public void Start()
	{
		noise1 = new Noise1(2);
		noise1.samples[0] = 0f;
		noise1.samples[1] = 1f;
		StartCoroutine(Hazards());
	}

	public void Update()
	{
		var hp = (noise1.Linear(Time.time * 8f) * 2f - 1f) * 0.01f;
		body.localPosition = new Vector3(0f, 0f, hp);
		
		hazardIntensity = Mathf.MoveTowards(hazardIntensity, 0f, Time.deltaTime * hazardsTimeScale);
		// With scale 1, intensity falls from 1 to 0 over 1 s; doubling and clamping holds _Albedo
		// at 1 for the first half.
		hazards.renderer.material.SetFloat("_Albedo", Mathf.Clamp01(hazardIntensity * 2f));
		
	}

	public IEnumerator Hazards()
	{
		while(true)
		{
			hazardIntensity = 1f;
			yield return new WaitForSeconds(1f / hazardsTimeScale);
		}
	}
}
