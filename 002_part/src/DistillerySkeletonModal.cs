/*
 * Suppresses the actor while the glitch's magnetism is above magneticThreshold. When it falls back
 * below, the actor stays suppressed one more second (while timeout is above 2 of 3). For the next
 * two seconds it is then allowed even if magnetism rises again; after that, high magnetism
 * suppresses it again.
 */
using UnityEngine;

public class DistillerySkeletonModal : MonoBehaviour {
	public SkeletonGlitch glitch;
	public static float magneticThreshold = 0.9f;
	protected Actor actor;
	protected float timeout;
	protected bool lastSuppress;

	public void Start() {
		actor = GetComponent<Actor>();
	}

	public void Update() {
		bool suppress = glitch.magnetism > magneticThreshold;
		if (lastSuppress && !suppress) {
			// Set only on the frame that suppression ends.
			timeout = 3f;
		}

		timeout = Mathf.MoveTowards(timeout, 0f, Time.deltaTime);
		if (suppress && timeout > 0f) {
			suppress = false;
		}

		lastSuppress = suppress;
		actor.suppress = lastSuppress || (timeout > 2f);
	}
}
