/*
 * Shakes the body along local z from Noise1 samples and pulses the hazards' _Albedo: the coroutine
 * resets intensity to 1 each period while Update fades it.
 */
using UnityEngine;
using System.Collections;

public class MeteorSightingTruck : MonoBehaviour {
	public Transform body;
	public Transform hazards;
	
	protected Noise1 noise1;
	protected float hazardIntensity;
	
	public float hazardsTimeScale = 1.0f;

	public void Start() {
		noise1 = new Noise1(2);
		noise1.samples[0] = 0.0f;
		noise1.samples[1] = 1.0f;
		StartCoroutine(Hazards());
	}

	public void Update() {
	float v = (noise1.Linear(Time.time * 8.0f) * 2.0f - 1.0f) * 0.01f;
	
	body.localPosition = new Vector3(0.0f, 0.0f, v);
	
	// At scale 1 intensity falls from 1 to 0 in one second, matching the wait; doubling before
	// clamping holds full albedo for the first half.
	hazardIntensity = Mathf.MoveTowards(hazardIntensity, 0.0f, Time.deltaTime * hazardsTimeScale);
	hazards.renderer.material.SetFloat("_Albedo", Mathf.Clamp01(hazardIntensity * 2.0f));
}

public IEnumerator Hazards() {
	while(true) {
		hazardIntensity = 1.0f;
		yield return new WaitForSeconds(1.0f / hazardsTimeScale);
	}
}
}
