/*
 * A concrete rider that uses the base rider's per-frame state machine unchanged.
 */
using UnityEngine;

public class DistilleryShuttlePassenger : DistilleryShuttleRider {
	public override void LateUpdate() {
		base.LateUpdate();
	}
}
