/*
 * Each frame, places this object on the flat line from center toward target, at target's distance
 * clamped into range.x to range.y.
 */
using UnityEngine;

public class MuseumRadialClamp : MonoBehaviour {
	public Vector2 range;
	public Transform center;
	public Transform target;

	public void Start() {
		transform.position = target.position;
	}

	public void Update() {
		Vector3 vector = target.position - center.position;
		vector.y = 0;
		// If target sits directly above center, the flattened vector has zero length and the
		// object lands on center.
		vector.Normalize();

		// The distance includes height while the direction is flat; e.g. range (2,5) and distance
		// 8 place it 5 units out.
		float radius = Vector3.Distance(center.position, target.position);
		radius = Mathf.Clamp(radius, range.x, range.y);
		
		transform.position = center.position + vector * radius;
	}
}
