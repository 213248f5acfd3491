/*
 * Places the object along a direction offset from the sightline's rotation, at a smoothed copy of
 * the cursor's distance from the sight ray's origin, times the multiplier.
 */
using UnityEngine;

public class RiftTestSmoothDepth : MonoBehaviour {
	public float smoothing;
	public float depthMultiplier;
	public Vector3 offsetEuler;
	
	protected float distance;
	protected float distanceVelocity;
	
	public void LateUpdate()
	{
		var ray = RiftSightline.main.ray;
		var distance = Vector3.Distance(ray.origin, RiftCursor.main.transform.position);
		
		// The local distance is the raw target and the field the smoothed value; e.g. cursor 4
		// away and multiplier 0.9 settle at 3.6.
		this.distance = Mathf.SmoothDamp(this.distance, distance, ref distanceVelocity, smoothing);
		
		var euler = RiftSightline.main.transform.rotation * Quaternion.Euler(offsetEuler) * Vector3.forward;
		
		transform.position = ray.origin + euler * (this.distance * depthMultiplier);
	}
}
