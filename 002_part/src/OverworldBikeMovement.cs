using UnityEngine;

/// <summary>
/// Spins the bike sprite in proportion to its speed, independent of the agent's own rotation.
/// </summary>
public class OverworldBikeMovement : MonoBehaviour { 
	[HideInInspector]
	public NavMeshAgent agent;

	public float rotationFactor = 1f;
	public float maxRotationSpeed = 1f;

	protected float rotation;
	protected float rotationSpeed;

	public void Start() {
		agent = GetComponent<NavMeshAgent>();
		// The agent must not rotate the transform, since Update overwrites the euler angles every
		// frame.
		agent.updateRotation = false;
	}

	public void Update() {
		// Get local velocity
		Vector3 localVelocity = Camera.main.transform.InverseTransformDirection(agent.velocity);
		
		// Calculate speed and direction
		float speed = agent.velocity.magnitude;
		// Turns clockwise when moving right in camera space and anticlockwise otherwise; standing
		// still counts as right.
		float direction = localVelocity.x < 0 ? -1 : 1;
		
		// Calculate rotation speed from velocity
		rotationSpeed = speed * rotationFactor;
		
		// Create the bike's rotation. This is done independently of the agent's rotation
		rotation += Mathf.Min(rotationSpeed, maxRotationSpeed) * direction * Time.deltaTime;

		// The 90 degree X tilt lays the sprite flat; only the Y angle carries the spin.
		transform.localEulerAngles = new Vector3(90, rotation, 0);
	}
}
