/*
 * Moves an airplane along its local z at a speed that swells and eases on a two-second cosine
 * cycle. The same progress spins the wheels, wobbles the pivot with noise and paces two pushing
 * men's animations. A truck body, its glow and its lines share one engine vibration offset. Start
 * also records the visit in game state.
 */
using UnityEngine;

public class HighwayAirplane : MonoBehaviour {
	public Transform root;
	public Transform pivot;
	public Transform wheels;
	public Transform man1;
	public Transform man2;
	
	/* STATE VARS */
	[HideInInspector]
	public float time;
	protected AnimationState man1Anim;
	protected AnimationState man2Anim;
	
	// Acceleration and modulation
	public float modulationFactor = 1f;
	public float wheelRotationFactor = 100f;
	public float startZ = -20f;
	
	protected Noise1 wobble;
	protected Noise1 turn;
	protected Noise1 engine;
	
	public Transform truckBody;
	public Transform truckGlow;
	public Transform truckLines;
	
	/* STATE METHODS */
	
	public void Start() {
		man1Anim = man1.animation["HighwayAirplaneMan1Pushing"];
		man2Anim = man2.animation["HighwayAirplaneMan2Pushing"];
		// Starts the second man a third of a cycle ahead so the two pushes stay out of step.
		man2Anim.normalizedTime = 0.333f;
		man1Anim.normalizedSpeed = 1f;
		man2Anim.normalizedSpeed = 1f;
		wobble = new Noise1(32);
		turn = new Noise1(32);
		
		engine = new Noise1(2);
		engine.samples[0] = 0;
		engine.samples[1] = 1;
		
		GameStateManager.main.SetGameVar("overworld-visited-airplane", "true", true);
	}
	
	public void Update() {
		// Cycles from 0 to 1 and back every 2 seconds. At time 0 it is 0.5, which gives a speed
		// factor of 0.375.
		float normalizedTime = Mathf.Cos((Time.time + 0.5f) * Mathf.PI) * 0.5f + 0.5f;
		float speedFactorNormalized = Mathf.Lerp(0.25f, 0.5f, normalizedTime);
		
		// Progress accumulates, so root z is startZ plus the summed progress, and the wheels turn
		// wheelRotationFactor degrees per unit.
		time += Time.deltaTime * speedFactorNormalized;
		wheels.localEulerAngles = new Vector3(
			time * wheelRotationFactor,
			0f,
			0f
		);
		root.localPosition = new Vector3(0, 0, startZ + time);
		// Both noise values go through *2-1, so samples of 0 and 1 give ±0.2 degrees of yaw and ±2
		// degrees of roll. Roll samples the noise ten times more slowly.
		pivot.localEulerAngles = new Vector3(
			0,
			(wobble.Cubic(time * 0.5f) * 2 - 1) * 0.2f,
			(turn.Cubic(time * 0.05f) * 2 - 1) * 2
		);
		man1Anim.normalizedSpeed = man2Anim.normalizedSpeed = speedFactorNormalized * modulationFactor;
		
		// Update truck vibration
		float vibration = (engine.Linear(Time.time * 8) * 2 - 1) * 0.015f;
		truckBody.localPosition = new Vector3(0, 0, vibration);
		truckGlow.localPosition = new Vector3(0, 0, vibration);
		truckLines.localPosition = new Vector3(0, 0, vibration);
	}
}
