using UnityEngine;

public class DistilleryShuttleArea : MonoBehaviour {

public void OnTriggerStay (Collider other) {
	// If the shuttle is inside this area before the tour is completed, then it's in a shuttle only area
	if (other.gameObject == DistilleryShuttle.main.gameObject && GameStateManager.main.CheckCondition("!distillery-tour-completed")) {
		DistilleryShuttle.main.shuttleOnlyArea = true;
	}
}
}
