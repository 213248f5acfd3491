/*
 * Follows the flier on the ground: the rig sits below it with y zeroed and turns toward its
 * flattened heading with 3-second smoothing. The pivot yaws with orbitFactor and the camera rolls
 * with the flier's roll, both smoothed, and the compass's z angle is set to the camera's
 * horizontal yaw.
 */
using UnityEngine;

public class JulianFlightTestCamera : MonoBehaviour 
{
	public JulianFlightTest julian;
	public Transform pivot;
	public Transform camera_;
	public Transform compass;

	public float pivotMultiplier;
	public float rollMultiplier;

	protected float pivotAmount;
	protected float pivotVelocity;
	protected float rollAmount;
	protected float rollVelocity;
	protected Vector3 forwardVelocity;

	public void FixedUpdate ()
	{
		var forward = julian.transform.forward;
		forward.y = 0;
		var position = julian.transform.position;
		position.y = 0;

		// At full orbit the pivot aims for 2 × pivotMultiplier degrees, for example 30 with a
		// multiplier of 15.
		this.pivotAmount = Mathf.SmoothDamp(this.pivotAmount, julian.orbitFactor * 2.0f * this.pivotMultiplier, ref this.pivotVelocity, 3.0f);
		this.pivot.localEulerAngles = new Vector3(0, pivotAmount, 0);

		this.rollAmount = Mathf.SmoothDamp(this.rollAmount, julian.roll * this.rollMultiplier, ref this.rollVelocity, 6.0f);
		var eulers = this.camera_.localEulerAngles;
		eulers.z = this.rollAmount;
		this.camera_.localEulerAngles = eulers;

		var cameraForward = this.camera_.forward;
		cameraForward.y = 0;
		var look = Quaternion.LookRotation(cameraForward);
		eulers = this.compass.localEulerAngles;
		eulers.z = look.eulerAngles.y;
		this.compass.localEulerAngles = eulers;

		this.transform.position = position;
		// Skips turning when the flier points straight up or down, since the flattened forward is
		// then zero.
		if (forward.sqrMagnitude > 0) this.transform.forward = Vector3.SmoothDamp(this.transform.forward, forward, ref this.forwardVelocity, 3.0f);
	}
}
