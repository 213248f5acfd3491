/*
 * Jitters the body and flips with the player's side, and flashes the hazards: a coroutine resets
 * intensity to 1 every 1/hazardsTimeScale seconds while Update decays it.
 */
using UnityEngine;
using System.Collections;

public class HotmkTruck : MonoBehaviour
{
	public Transform body;
	public Transform hazards;
	public float hazardsTimeScale = 1f;
	protected Noise1 noise1;
	protected float hazardIntensity;
	
	public void Start()
	{
		noise1 = new Noise1(2);
		noise1.samples[0] = 0f;
		noise1.samples[1] = 1f;

		StartCoroutine(Hazards());
	}
	
	public void Update()
	{
		float left = (noise1.Linear(Time.time * 8f) * 2f - 1f) * 0.01f;
		
		body.localPosition = new Vector3(0f, 0f, left);

		hazardIntensity = Mathf.MoveTowards(hazardIntensity, 0f, Time.deltaTime * hazardsTimeScale);
		// Doubling before the clamp keeps full albedo for the first half of each decay; with scale
		// 1 the hazards stay full for 0.5 s and reach zero at 1 s, just as the next reset comes.
		hazards.renderer.material.SetFloat("_Albedo", Mathf.Clamp01(hazardIntensity * 2f));

		transform.parent.localEulerAngles = new Vector3(270f, 0f, HotmkCamera.main.player.transform.position.z < 0f ? 180 : 0);
	}

	public IEnumerator Hazards()
	{
		while (true)
		{
			hazardIntensity = 1f;
			yield return new WaitForSeconds(1f / hazardsTimeScale);
		}
	}
}
