/*
 * Vibrates the truck body along local z and blinks its hazard material, each driven by a small
 * hand-seeded noise table.
 */
using UnityEngine;

public class HardTimesWreckTruck : MonoBehaviour {
	public Transform body;
	public Transform hazards;
	
	protected Noise1 engine;
	protected Noise1 blink;
	
	public void Start() {
		engine = new Noise1(2);
		engine.samples[0] = 0;
		engine.samples[1] = 1;
		
		// One lit sample and three dark ones.
		blink = new Noise1(4);
		blink.samples[0] = 1;
		blink.samples[1] = 0;
		blink.samples[2] = 0;
		blink.samples[3] = 0;
	}
	
	public void Update() {
		// Update engine vibration
		float vibration = (engine.Linear(Time.time * 8) * 2 - 1) * 0.015f;
		// An engine sample of 0 gives -0.015 and a sample of 1 gives 0.015.
		body.localPosition = new Vector3(0, 0, vibration);
		
		// Update hazards.
		hazards.renderer.material.SetFloat("_Albedo", blink.Cosine(Time.time));
	}
}
