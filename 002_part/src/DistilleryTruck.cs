/*
 * Shakes the truck body along z and flashes its hazard lights. A coroutine resets the hazard
 * intensity to 1 every 1/hazardsTimeScale seconds, and Update decays it by hazardsTimeScale per
 * second.
 */
using System.Collections;
using UnityEngine;

public class DistilleryTruck : MonoBehaviour {
	
	public Transform body;
	public Transform hazards;
	public Transform hazardsGlow1;
	public Transform hazardsGlow2;
	public Transform hazardsBulbs;
	
	protected Noise1 noise1;
	protected float hazardIntensity;
	public float hazardsTimeScale = 1;
	
	public void Start () {
		// Shake
		noise1 = new Noise1(2);
		noise1.samples[0] = 0;
		noise1.samples[1] = 1;
		
		StartCoroutine(Hazards());
	}
	
	public void Update () {
		// Shake body along z
		float z = (noise1.Linear(Time.time * 8) * 2 - 1) * 0.008f;
		body.localPosition = new Vector3(0, 0, z);
		
		// Hazards switch on albedo
		hazardIntensity = Mathf.MoveTowards(hazardIntensity, 0.0f, Time.deltaTime * hazardsTimeScale);
		// The intensity is doubled and clamped, so the lights stay full while it is 0.5 or more,
		// which is the first half of each flash period.
		float h = Mathf.Clamp01(hazardIntensity * 2.0f);
		hazards.renderer.material.SetFloat("_Albedo", h);
		hazardsBulbs.renderer.material.SetFloat("_Albedo", h);
		hazardsGlow1.renderer.material.SetFloat("_Albedo", h);
		hazardsGlow2.renderer.material.SetFloat("_Albedo", h);
	}
	
	public IEnumerator Hazards () {
		while (true) {
			hazardIntensity = 1;
			yield return new WaitForSeconds(1.0f / hazardsTimeScale);
		}
	}
}
