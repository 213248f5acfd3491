/*
 * Tilts this transform's local pitch toward target, or toward the hint's transform while a hint is
 * set. Each Update computes the pitch that looks at that point, adds verticalOffsetAngle and
 * clamps it to limits. Following starts when a hint is set, or when the point leaves the threshold
 * band on screen, and stops within 0.01 degrees. While following, speed ramps up to maxSpeed and
 * SmoothDampAngle eases the pitch. Otherwise speed and velocity are zeroed, so the next follow
 * starts slowly. SnapToTarget jumps straight to the clamped pitch.
 */
using UnityEngine;

public class MuseumCameraElevation : MonoBehaviour
{
	public Transform target;
	/// <summary>
	/// threshold is a band of viewport height remapped to -1 (bottom) through 1 (top); limits are
	/// the minimum and maximum pitch in degrees.
	/// </summary>
	public Vector2 threshold;
	public Vector2 limits;
	
	public float maxSpeed = 5.0f;
	public float acceleration = 10.0f;
	
	public float verticalOffsetAngle;
	
	[HideInInspector]
	public MuseumCameraElevationHint hint;
	
	protected bool following;
	protected float elevationVelocity;
	protected float speed;
	
	public void Update()
	{
		Transform t;
		
		if(hint != null) {
			t = hint.transform;
		} else {
			t = target;
		}
		
		Vector3 dir = (t.position - transform.position).normalized;
		// Maps viewport y from 0..1 to -1..1; for example, 0.9 becomes 0.8.
		float v = Camera.main.WorldToViewportPoint(t.position).y * 2.0f - 1.0f;
		
		// eulerAngles.x lies in 0..360, so looking 10 degrees upward gives 350, not -10, and
		// limits must be chosen for that range.
		float wanted = Mathf.Clamp(Quaternion.LookRotation(dir).eulerAngles.x + verticalOffsetAngle, limits.x, limits.y);
		float current = transform.localEulerAngles.x;
		
		float offset = Mathf.Abs(wanted - current);

		// && binds tighter than ||, so a hint starts following regardless of v, and without one
		// the band check applies only when not already following.
		if(hint != null || !following && (v < threshold.x || v > threshold.y)) {
			following = true;
		}
		
		// With a hint, following is raised every frame and is cleared here only once within 0.01
		// degrees of the wanted pitch.
		if(following && offset < 0.01f) {
			following = false;
		}
		
		if(following) {
			// For example, with acceleration 10, speed reaches the default maxSpeed of 5 after 0.5
			// s of following.
			speed += acceleration * Time.deltaTime;
			speed = Mathf.Clamp(speed, 0, maxSpeed);
			
			current = Mathf.SmoothDampAngle(current, wanted, ref elevationVelocity, 0.5f, speed);
			
			// Yaw and roll are forced to zero, so only pitch is set on this transform.
			transform.localEulerAngles = new Vector3(current, 0.0f, 0.0f);
		} else {
			speed = 0.0f;
			elevationVelocity = 0.0f;
		}
	}
	
	public void SnapToTarget()
	{
		Transform t;
		
		if(hint != null) {
			t = hint.transform;
		} else {
			t = target;
		}
		
		Vector3 dir = (t.position - transform.position).normalized;
		
		float wanted = Mathf.Clamp(Quaternion.LookRotation(dir).eulerAngles.x + verticalOffsetAngle, limits.x, limits.y);
		
		transform.localEulerAngles = new Vector3(wanted, 0.0f, 0.0f);
		// Zeroing velocity stops a later Update from carrying motion from before the snap;
		// following and speed are left as they are.
		elevationVelocity = 0.0f;
	}
}
