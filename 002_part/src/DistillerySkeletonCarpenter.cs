/*
 * Animates a hammering skeleton by alternating idle pauses of 1 to 5 seconds with bursts of
 * strikes. The strike layer's weight eases toward 1 while hammering and back toward 0 between
 * bursts. OnHammerStrike plays a strike sound only while that weight is high enough.
 */
using UnityEngine;

public class DistillerySkeletonCarpenter : MonoBehaviour {
	protected AnimationState idle;
	protected AnimationState strike;
	public static float hammerDuration = 1.666667f;
	protected float hammerTimeout;
	protected float idleTimeout;
	protected float strikeWeightVelocity;
	protected bool hammering;
	public AudioClip[] strikeSounds;

	public void Start() {
		idle = animation["SkeletonHammerIdle"];
		strike = animation["SkeletonHammerStrike"];
		// Strike on layer 1 overrides the idle on the base layer as its weight rises.
		strike.layer = 1;
	}

	public void Update() {
		if (hammering) {
			hammerTimeout = Mathf.MoveTowards(hammerTimeout, 0f, Time.deltaTime);
			if (hammerTimeout == 0f) {
				hammering = false;
				idleTimeout = Mathf.Lerp(1f, 5f, Random.value);
			}
		} else {
			idleTimeout = Mathf.MoveTowards(idleTimeout, 0f, Time.deltaTime);
			if (idleTimeout == 0f) {
				hammering = true;
				// Truncation gives 1 to 4 strikes, and 5 only if Random.value is exactly 1. Three
				// strikes give a timeout of 1.666667 * 3 - 0.5 = 4.5 seconds.
				int anims = (int)Mathf.Lerp(1f, 5f, Random.value);
				hammerTimeout = hammerDuration * anims - 0.5f;
				strike.normalizedTime = 0f;
				strike.enabled = true;
				// The weight restarts at 0 so the strike eases in from the idle.
				strike.weight = 0f;
			}
		}

		strike.weight = Maths.AccelerateTowards(strike.weight, hammering ? 1 : 0, ref strikeWeightVelocity, 4f, 2f);
	}

	public void OnHammerStrike() {
		// Strikes while the layer is nearly faded out make no sound; otherwise a random clip from
		// strikeSounds plays.
		if (strike.weight >= 0.2f) {
			AudioClip clip = strikeSounds[Random.Range(0, strikeSounds.Length)];
			audio.clip = clip;
			audio.Play();
		}
	}
}
