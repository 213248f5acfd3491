/*
 * Places each spot's shadow at its origin's horizontal position at this object's height. The
 * shadow is turned away from the shared origin. It is pushed further outward the further the
 * spot's origin sits above or below this object, scaled by shadowLiftFactor and pulled back by a
 * fixed amount.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class HardTimesWreckShadowSpot {
	public Transform origin;
	public Transform shadow;
}

public class HardTimesWreckShadow : MonoBehaviour {
	public Transform origin;

	public List<HardTimesWreckShadowSpot> spots;
	public float shadowLiftFactor = 1f;
	public float pullback = 0.1f;

	public void Update() {
		foreach(HardTimesWreckShadowSpot hwss in spots) {
			Vector3 newPos = hwss.origin.position;
			newPos.y = transform.position.y;
			Vector3 direction = (newPos - origin.position).normalized;

			hwss.shadow.transform.forward = direction;

			direction.y = 0f;
			// Example with the spot's origin 2 above this object, a lift factor of 1, a pullback
			// of 0.1 and a level direction: the shadow lands 1.9 units outward from the spot.
			hwss.shadow.transform.position = 
				newPos - (direction * pullback) +
				(direction * Mathf.Abs(hwss.origin.position.y - transform.position.y) * shadowLiftFactor);
		}
	}
}
