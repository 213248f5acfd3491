using UnityEngine;

public class DistilleryShuttleDriver : DistilleryShuttleRider {

public Transform lookLeft;
public Transform lookRight;

// The transform the driver will look at when the shuttle is in motion and heading somewhere considered to be far away
public Transform lookTransform;

public override void LateUpdate () {
	base.LateUpdate();

	if (DistilleryShuttle.main.drivable) {
		// Look at the nav waypoints that the shuttle is heading towards in the distance and do turns
		if (DistilleryShuttle.main.speed > 0.5F && DistilleryShuttle.main.agent.remainingDistance > 5) {
			lookTransform.position = DistilleryShuttle.main.agent.destination + Vector3.up;
			poi.manual = true;
			poi.poi = lookTransform;
		} else if (DistilleryShuttle.main.speed < -0.2f) {
			poi.manual = true;
			if (DistilleryShuttle.main.transform.InverseTransformPoint(DistilleryShuttle.main.targetPosition).x < -1) {
				poi.poi = lookLeft;
			} else {
				poi.poi = lookRight;
			}
		} else {
			poi.manual = false;
			poi.poi = null;
		}
	}
}

public override void OnMount () {
	EventManager.TriggerEvent("shuttle-driver-mounted");
}

public override void OnDismount () {
	EventManager.TriggerEvent("shuttle-driver-dismounted");

	poi.manual = false;
	// The driver's manual look target is released so it does not stay fixed after getting off.
	poi.poi = null;
}

public override void OnStartedMount () {
	EventManager.TriggerEvent("shuttle-driver-started-mount");
}

public override void OnStartedDismount () {
	EventManager.TriggerEvent("shuttle-driver-started-dismount");
}
}
