/*
 * An action that logs the time it starts and releases straight away.
 */
using UnityEngine;

public class DistilleryShuttleMount : ActorAction {
	public override void OnActionStart () {
		Debug.Log(Time.time);
		Release();
	}
}
