/*
 * Follows Julian each physics step: the rig sits at his ground position and turns toward his
 * flattened heading, the pivot yaws with his orbitFactor, the camera rolls with his roll and the
 * compass takes the camera's ground heading; each is eased with SmoothDamp.
 */
using UnityEngine;

public class JulianOverworldCamera : MonoBehaviour
{
	public JulianOverworldBird julian;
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
	
	public void FixedUpdate()
	{
		var forward = julian.transform.forward;
		forward.y = 0f;

		var position = julian.transform.position;
		position.y = 0f;

		// Camera pitch
		pivotAmount = Mathf.SmoothDamp(pivotAmount, julian.orbitFactor * 2 * pivotMultiplier, ref pivotVelocity, 3f, 10f);
		pivot.localEulerAngles = new Vector3(0f, pivotAmount, 0f);

		// Camera roll
		rollAmount = Mathf.SmoothDamp(rollAmount, julian.roll * rollMultiplier, ref rollVelocity, 6f); 

		var cameraEulers = camera_.localEulerAngles;
		cameraEulers.z = rollAmount;
		camera_.localEulerAngles = cameraEulers;

		// Compass direction
		var cameraDirection = camera_.forward;
		cameraDirection.y = 0f;
		var cameraLookAtDir = Quaternion.LookRotation(cameraDirection);

		cameraEulers = compass.localEulerAngles;
		// The camera's yaw about world up becomes the compass's local z angle.
		cameraEulers.z = cameraLookAtDir.eulerAngles.y;
		compass.localEulerAngles = cameraEulers;

		// Camera position and rotation
		transform.position = position;
		
		// A heading straight up or down flattens to zero, which has no direction to turn to.
		if (forward.sqrMagnitude > 0)
		{
			transform.forward = Vector3.SmoothDamp(transform.forward, forward, ref forwardVelocity, 3f);
		}
	}
}
