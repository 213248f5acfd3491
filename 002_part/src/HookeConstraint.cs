/*
 * Pulls this transform's position, forward and up vectors toward the target's, each through its
 * own damped per-axis spring run in FixedUpdate. Each enabled channel keeps its own velocity
 * between steps.
 */
using UnityEngine;

public class HookeConstraint : MonoBehaviour
{
	public Transform target;

	public bool constrainPosition;
	public bool constrainForward;
	public bool constrainUp;

	public Vector3 positionSpring;
	public Vector3 positionDamping;

	public Vector3 forwardSpring;
	public Vector3 forwardDamping;

	public Vector3 upSpring;
	public Vector3 upDamping;

	protected Vector3 positionVelocity;
	protected Vector3 forwardVelocity;
	protected Vector3 upVelocity;

	/// <summary>
	/// Scales both the spring impulse and the step; at 1 the step is a full one.
	/// </summary>
	public float timeScale = 1.0f;

	public void FixedUpdate()
	{
		if (constrainPosition)
		{
			// v = (v - k·(x - target)·s)·(1 - (1 - d)·s). Example with k = 0.1, d = 0.9, s = 1,
			// starting 1 unit ahead at rest: v = -0.1·0.9 = -0.09, and the object moves back 0.09.
			// With s = 1, d = 1 loses no speed and d = 0 clears velocity every step.
			positionVelocity.x = (positionVelocity.x + (-positionSpring.x * (transform.position.x - target.position.x)) * timeScale) * (1.0f - (1.0f - positionDamping.x) * timeScale);
			positionVelocity.y = (positionVelocity.y + (-positionSpring.y * (transform.position.y - target.position.y)) * timeScale) * (1.0f - (1.0f - positionDamping.y) * timeScale);
			positionVelocity.z = (positionVelocity.z + (-positionSpring.z * (transform.position.z - target.position.z)) * timeScale) * (1.0f - (1.0f - positionDamping.z) * timeScale);

			transform.position += positionVelocity * timeScale;
		}

		if (constrainForward)
		{
			forwardVelocity.x = (forwardVelocity.x + (-forwardSpring.x * (transform.forward.x - target.forward.x)) * timeScale) * (1.0f - (1.0f - forwardDamping.x) * timeScale);
			forwardVelocity.y = (forwardVelocity.y + (-forwardSpring.y * (transform.forward.y - target.forward.y)) * timeScale) * (1.0f - (1.0f - forwardDamping.y) * timeScale);
			forwardVelocity.z = (forwardVelocity.z + (-forwardSpring.z * (transform.forward.z - target.forward.z)) * timeScale) * (1.0f - (1.0f - forwardDamping.z) * timeScale);

			// Setting forward re-rotates the object to face the new vector, so the forward and up
			// channels both write the same rotation.
			transform.forward += forwardVelocity * timeScale;
		}

		if (constrainUp)
		{
			upVelocity.x = (upVelocity.x + (-upSpring.x * (transform.up.x - target.up.x)) * timeScale) * (1.0f - (1.0f - upDamping.x) * timeScale);
			upVelocity.y = (upVelocity.y + (-upSpring.y * (transform.up.y - target.up.y)) * timeScale) * (1.0f - (1.0f - upDamping.y) * timeScale);
			upVelocity.z = (upVelocity.z + (-upSpring.z * (transform.up.z - target.up.z)) * timeScale) * (1.0f - (1.0f - upDamping.z) * timeScale);

			transform.up += upVelocity * timeScale;
		}
	}
}
