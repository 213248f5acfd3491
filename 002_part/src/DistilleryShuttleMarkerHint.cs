/*
 * Decides whether a marker point p may be used. It can only while the shuttle's position is inside
 * this collider's bounds, and then only if p is inside those bounds or any sub-collider's bounds.
 */
using UnityEngine;

public class DistilleryShuttleMarkerHint : MonoBehaviour {
	public Collider[] subColliders;

	public bool Useable(Vector3 p) {
		bool result = false;
		if (collider.bounds.Contains(DistilleryShuttle.main.transform.position)) {
			if (collider.bounds.Contains(p)) {
				result = true;
			} else {
				foreach (Collider subCollider in subColliders) {
					if (subCollider.bounds.Contains(p)) {
						result = true;
					}
				}
			}
		}

		return result;
	}
}
