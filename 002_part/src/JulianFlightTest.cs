/*
 * Flies this object around a target. An unseen ideal point moves at groundSpeed along a heading
 * that turns toward an orbit point at up to angularSpeed degrees per second, while elevation eases
 * toward one of the two elevationRange values. Each FixedUpdate the real transform smooth-damps
 * toward that point, faces its own motion and banks by its yaw change. The public orbitFactor and
 * roll are read by the camera script.
 */
using UnityEngine;

public class JulianFlightTest : MonoBehaviour 
{

	public Transform target;
	public float groundSpeed;
	public float angularSpeed;
	public float elevationSpeed;
	public float orbitRadius;
	public float smoothTime;
	public float rollMultiplier;
	public Vector2 elevationRange;

	[HideInInspector] public Vector3 idealPosition;
	[HideInInspector] public Vector3 idealForward;
	[HideInInspector] public float elevation;
	[HideInInspector] public float roll;
	[HideInInspector] public float orbitFactor;

	protected Vector3 forwardVelocity;
	protected Vector3 positionVelocity;
	protected Vector3 lastPosition;
	protected Vector3 lastForward;
	protected Vector3 lastEulers;

	public void Start()
	{
		// Seeds the previous-step values that the heading and bank calculations compare against.
		this.lastPosition = this.transform.position + Vector3.up * this.elevation;
		this.lastForward = this.transform.forward;

		this.idealPosition = this.transform.position;
		this.idealForward = this.transform.forward;
		this.lastEulers = this.transform.localEulerAngles;
	}

	public void FixedUpdate ()
	{
		float angularMove = this.angularSpeed * Mathf.Deg2Rad * Time.deltaTime;

		var targetRight = Vector3.Cross(Vector3.up, this.idealForward);

		var dist = Vector3.Distance(this.idealPosition, this.target.position);
		// orbitFactor is 0 at orbitRadius or farther and rises to 1 at the target; for example,
		// radius 10 and distance 4 give 0.6, making the orbit radius used below 6.
		var factor = this.orbitFactor = 1.0f - Mathf.Clamp01(dist / this.orbitRadius);
		var radius = Mathf.Lerp(0, this.orbitRadius, factor);
		var toTarget = (this.target.position - this.idealPosition).normalized;
		// targetRight is the heading's right, so the extra offset applies only when the target
		// lies to the left of the current heading.
		var direction = Vector3.Dot(targetRight, toTarget) < 0 ? 1 : 0;
		var here = Vector3.Cross(Vector3.up, toTarget);
		// The orbit point sits one radius to the right of the approach line at the target, shifted
		// another radius along the heading's right when direction is 1.
		var orbitPosition = this.target.position + here * radius + targetRight * radius * direction;
		
		var orbitThere = (orbitPosition - this.idealPosition).normalized;
		var rotate = Vector3.RotateTowards(this.idealForward, orbitThere, angularMove, 0);
		this.idealForward = rotate;
		this.idealPosition += this.idealForward * Time.deltaTime * this.groundSpeed;
		// Within three orbit radii the elevation heads for elevationRange.x, otherwise for
		// elevationRange.y, at elevationSpeed per second.
		this.elevation = Mathf.MoveTowards(this.elevation, dist < this.orbitRadius*3 ? this.elevationRange.x : this.elevationRange.y, Time.deltaTime * this.elevationSpeed);

		this.transform.position = Vector3.SmoothDamp(this.transform.position, this.idealPosition + Vector3.up * this.elevation, ref this.positionVelocity, this.smoothTime);
		
		var nextForward = (this.transform.position - this.lastPosition).normalized;
		// Keeps the old facing when the object did not move, because normalizing a zero step gives
		// a zero vector.
		if (nextForward.sqrMagnitude > 0)
		{
			this.transform.forward = nextForward;
		}

		var eulers = this.transform.localEulerAngles;
		var deltaY = Mathf.DeltaAngle(this.lastEulers.y, eulers.y);
		// Bank is the yaw change this step times rollMultiplier; DeltaAngle keeps it in the -180
		// to 180 range, so a wrap from 359 to 1 counts as 2 degrees.
		eulers.z = this.roll = deltaY * this.rollMultiplier;
		this.transform.localEulerAngles = eulers;

		this.lastPosition = this.transform.position;
		this.lastForward = this.transform.forward;
		this.lastEulers = this.transform.localEulerAngles;
	}

	/// <summary>
	/// Draws a red cross at the target and this object's forward in blue and up in green.
	/// </summary>
	public void OnDrawGizmos()
	{
		if (this.target != null)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawRay(this.target.position - Vector3.right * 0.5f, Vector3.right);
			Gizmos.DrawRay(this.target.position - Vector3.forward * 0.5f, Vector3.forward);
		}
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(this.transform.position, this.transform.forward);
		Gizmos.color = Color.green;
		Gizmos.DrawRay(this.transform.position, this.transform.up);
	}
}
