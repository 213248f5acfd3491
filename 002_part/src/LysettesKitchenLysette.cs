using UnityEngine;

/// <summary>
/// Lysette in the kitchen memory. When her dialog starts, LookAtConway turns her attention to
/// Conway: through her CharacterPointOfInterest when she has one, otherwise by turning her whole body
/// toward him at turnSpeed degrees per second, about the vertical axis only.
/// </summary>
public class LysettesKitchenLysette : MonoBehaviour
{
	public static LysettesKitchenLysette main;

	/// <summary>
	/// The point on Conway she looks at, e.g. his focus.
	/// </summary>
	public Transform conway;

	public float turnSpeed = 90.0f;

	protected CharacterPointOfInterest poi;
	protected bool lookingAtConway;

	public void Awake()
	{
		if (!main)
		{
			main = this;
		}
		poi = GetComponent<CharacterPointOfInterest>();
	}

	public void LookAtConway()
	{
		lookingAtConway = true;
		if (poi != null)
		{
			poi.manual = true;
			poi.poi = conway;
		}
	}

	public void LateUpdate()
	{
		if (!lookingAtConway || poi != null || conway == null)
		{
			return;
		}

		Vector3 direction = conway.position - transform.position;
		direction.y = 0.0f;
		if (direction.sqrMagnitude < 0.0001f)
		{
			return;
		}

		// Turns at turnSpeed degrees per second about the vertical axis.
		Quaternion target = Quaternion.LookRotation(direction.normalized, Vector3.up);
		transform.rotation = Quaternion.RotateTowards(transform.rotation, target, turnSpeed * Time.deltaTime);
	}
}
