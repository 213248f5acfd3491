/*
 * Sits at the sightline, faces the target and scales with its distance times the factor, e.g. 4
 * units and 0.5 give scale 2.
 */
using UnityEngine;

public class RiftTestDialog2 : MonoBehaviour {
	public Transform target;
	public float distance;

	public void LateUpdate() {
		transform.position = RiftSightline.main.transform.position;
		transform.LookAt(target.position);
		transform.localScale = Vector3.one * Vector3.Distance(transform.position, target.transform.position) * distance;
	}
}
