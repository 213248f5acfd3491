using UnityEngine;

/// <summary>
/// A body on the camera rig that trails the player, so that the CameraControls placed under it
/// follow the player around. It heads for its destination: hintOverride when a script sets one,
/// else the first enabled hint zone the follower stands in, else the follower itself. A target
/// point chases the destination and the body chases the target, both smoothed, so switching
/// between player, hints and overrides glides; immediate drops both lags. While disabled it stays
/// where it was put.
/// </summary>
public class CameraActor : MonoBehaviour
{
	/// <summary>
	/// The collider of the character the camera follows; unset or destroyed, the object tagged
	/// Player is taken.
	/// </summary>
	public Collider followerCollider;

	/// <summary>
	/// Zones (such as a rig's IntroHint) that hold the camera at their own position while the
	/// follower stands inside them and they are enabled.
	/// </summary>
	public Collider[] hints;

	[HideInInspector]
	public Transform hintOverride;

	[HideInInspector]
	public bool immediate = false;

	/// <summary>
	/// Seconds the target takes, roughly, to reach a new destination.
	/// </summary>
	public float targetSmoothTime = 0.5f;

	/// <summary>
	/// Seconds the body lags behind the target.
	/// </summary>
	public float smoothTime = 0.25f;

	protected Vector3 target;
	protected Vector3 targetVelocity;
	protected Vector3 velocity;

	public void Awake()
	{
		target = transform.position;
	}

	/// <summary>
	/// Moves on from wherever it was put while disabled, without the old speed.
	/// </summary>
	public void OnEnable()
	{
		target = transform.position;
		targetVelocity = Vector3.zero;
		velocity = Vector3.zero;
	}

	public void Update()
	{
		Vector3 destination;

		if (!GetDestination(out destination))
		{
			return;
		}

		if (immediate)
		{
			target = destination;
			targetVelocity = Vector3.zero;
			velocity = Vector3.zero;
			transform.position = target;
			return;
		}

		target = Vector3.SmoothDamp(target, destination, ref targetVelocity, targetSmoothTime);
		transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, smoothTime);
	}

	/// <summary>
	/// Puts body and target at p at once; from there it follows as usual.
	/// </summary>
	public void SnapToPosition(Vector3 p)
	{
		transform.position = p;
		target = p;
		targetVelocity = Vector3.zero;
		velocity = Vector3.zero;
	}

	/// <summary>
	/// Puts body and target on the destination at once, so a rig that has just been moved does not
	/// glide there.
	/// </summary>
	public void SnapToTarget()
	{
		Vector3 destination;

		if (GetDestination(out destination))
		{
			target = destination;
		}

		targetVelocity = Vector3.zero;
		velocity = Vector3.zero;
		transform.position = target;
	}

	/// <summary>
	/// Puts only the target on the destination (for example a hint that was just set); the body
	/// still glides after it.
	/// </summary>
	public void SnapTargetToDestination()
	{
		Vector3 destination;

		if (GetDestination(out destination))
		{
			target = destination;
			targetVelocity = Vector3.zero;
		}
	}

	protected bool GetDestination(out Vector3 destination)
	{
		if (hintOverride != null)
		{
			destination = hintOverride.position;
			return true;
		}

		if (followerCollider == null)
		{
			GameObject player = GameObject.FindWithTag("Player");

			if (player != null)
			{
				followerCollider = player.collider;
			}
		}

		if (followerCollider == null)
		{
			destination = target;
			return false;
		}

		Vector3 followerPosition = followerCollider.transform.position;

		if (hints != null)
		{
			foreach (Collider hint in hints)
			{
				if (hint != null && hint.enabled && hint.gameObject.activeInHierarchy && hint.bounds.Contains(followerPosition))
				{
					destination = hint.transform.position;
					return true;
				}
			}
		}

		destination = followerPosition;
		return true;
	}
}
