/*
 * A trigger zone that makes itself the shuttle's hint and pushes its forceReverse flag while the
 * object named DistilleryShuttle stays inside. Once the shuttle has left, it withdraws both, but
 * only if no other zone has taken the hint in the meantime.
 */
using UnityEngine;

public class DistilleryShuttleHint : MonoBehaviour {
	public bool forceReverse;
	protected bool haveShuttle;

	public void FixedUpdate() {
		if (haveShuttle) {
			DistilleryShuttle.main.hint = this;
			DistilleryShuttle.main.forceReverse = forceReverse;
		} else if (!haveShuttle && DistilleryShuttle.main.hint == this) {
			DistilleryShuttle.main.hint = null;
			DistilleryShuttle.main.forceReverse = false;
		}

		haveShuttle = false;
	}

	public void OnTriggerStay(Collider other) {
		if (other.gameObject.name == "DistilleryShuttle") {
			haveShuttle = true;
		}
	}
}
