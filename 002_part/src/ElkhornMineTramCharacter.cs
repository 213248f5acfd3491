/*
 * Leans a character riding the tram by scrubbing two zero-speed animation states on layer 50.
 * Their shared normalizedTime comes from the chassis roll mapped into [0, 1], plus the smoothed
 * tram acceleration and slow idle noise. The split of weight between the forward and backward
 * states follows tram.idealVelocity, so the character leans toward where the tram is heading.
 * weight scales both states.
 */
using UnityEngine;

public class ElkhornMineTramCharacter : MonoBehaviour {
	public ElkhornMineTram tram;
	
	/// <summary>
	/// Overall blend weight, multiplied onto both tilt states after the forward/backward split.
	/// </summary>
	public float weight;
	
	public float maxTilt = 1.0f;
	
	public float velocityFactor = 0.1f;
	
	public float lookDirectionThreshold = 2.0f;
	public float lookDirectionSmoothing = 0.5f;
	public float lookDirectionBias;
	
	public string animationForwardName;
	public string animationBackwardName;
	
	protected Transform chassis;
	
	protected AnimationState tiltForwardState;
	protected AnimationState tiltBackwardState;
	
	protected float deltaVelocity;
	protected float lastTramVelocity;
	protected float dampedVelocity;
	protected float dampedVelocityVelocity;
	
	protected float lookTime;
	protected float dampedLookTime;
	protected float lookTimeVelocity;
	
	protected Noise1 idleNoise;
	
	public void Start() {
		chassis = tram.transform.Find("Chassis");
		
		tiltForwardState = animation[animationForwardName];
		tiltForwardState.enabled = true;
		tiltForwardState.weight = 0.5f;
		tiltForwardState.speed = 0;
		tiltForwardState.layer = 50;
		
		tiltBackwardState = animation[animationBackwardName];
		tiltBackwardState.enabled = true;
		tiltBackwardState.weight = 0.5f;
		tiltBackwardState.speed = 0;
		tiltBackwardState.layer = 50;
	
		// Two-sample noise source seeded with -1 and 1, giving a slow idle sway.
		idleNoise = new Noise1(2);
		idleNoise.samples[0] = -1;
		idleNoise.samples[1] = 1;
	}
	
	public void LateUpdate() {
		// Skipping frames with zero time avoids dividing by zero when the velocity change is
		// turned into acceleration.
		if (Time.deltaTime == 0) {
			return;
		}
		
		// The change in velocity since the last frame, divided by deltaTime below, gives the
		// tram's acceleration.
		deltaVelocity = tram.velocity - lastTramVelocity;
		lastTramVelocity = tram.velocity;
		
		dampedVelocity = Mathf.SmoothDamp(
			dampedVelocity,
			deltaVelocity / Time.deltaTime,
			ref dampedVelocityVelocity,
			1.0f
		);
		
		// Maps the chassis right axis's height in [-maxTilt, maxTilt] to [1, 0]; a level chassis
		// gives 0.5, the centre of the tilt clips.
		float relativeUp = -chassis.right.y / maxTilt * 0.5f + 0.5f;
		relativeUp += dampedVelocity * velocityFactor;
		
		float noise = idleNoise.Cosine(Time.time * 0.1f) * 0.05f;
		
		tiltForwardState.normalizedTime = relativeUp + noise;
		tiltBackwardState.normalizedTime = relativeUp + noise;
		
		// Example: idealVelocity 1, threshold 2 and bias 0 give 0.5; once damped, that splits the
		// weight 0.75 forward and 0.25 backward.
		lookTime = Mathf.Clamp(tram.idealVelocity / lookDirectionThreshold, -1, 1) + lookDirectionBias;
		dampedLookTime = Mathf.SmoothDamp(dampedLookTime, lookTime, ref lookTimeVelocity, lookDirectionSmoothing);
		
		tiltForwardState.weight = dampedLookTime * 0.5f + 0.5f;
		tiltBackwardState.weight = 1 - tiltForwardState.weight;
		
		tiltForwardState.weight *= weight;
		tiltBackwardState.weight *= weight;
	}
}
