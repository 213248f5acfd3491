using UnityEngine;
using System.Collections;

public class BureauTruck : MonoBehaviour {

	public Transform body;
	public Transform hazards;
	public float hazardsTimeScale = 1.0f;

	protected Noise1 noise1;
	protected float hazardIntensity;
	
	public void Start () {
		// The samples are set to 0 and 1, and Update maps the noise value from 0..1 to ±0.008
		// along local z.
		noise1 = new Noise1(2);
		noise1.samples[0] = 0.0f;
		noise1.samples[1] = 1.0f;
		StartCoroutine(Hazards());
	}
	
	public void Update () {
		float jostle = (noise1.Linear(Time.time * 8.0f) * 2.0f - 1.0f) * 0.008f;
		body.localPosition = new Vector3(0.0f, 0.0f, jostle);
		
		// Each Hazards tick sets the intensity to 1. It then falls at hazardsTimeScale per second
		// and is doubled before clamping. With a scale of 1 the light stays full until 0.5 s and
		// reaches 0 at 1 s.
		hazardIntensity = Mathf.MoveTowards(hazardIntensity, 0.0f, Time.deltaTime * hazardsTimeScale);
		hazards.renderer.material.SetFloat("_Albedo", Mathf.Clamp01(hazardIntensity * 2.0f));
	}
	
	public IEnumerator Hazards () {
		while ( true ) {
			hazardIntensity = 1.0f;
			yield return new WaitForSeconds(1.0f / hazardsTimeScale);
		}
	}
	
}
