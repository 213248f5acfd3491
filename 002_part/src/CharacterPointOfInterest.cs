using UnityEngine;

/// <summary>
/// Turns the character's head toward a point of interest in LateUpdate, after the body has been
/// posed. poi is the transform to look at; with no poi the head rests, unless manual is off, in
/// which case the character looks at the camera when it is in front of it. Scripts that take over
/// the look (CharacterManager.LookAt, the shuttle driver) set manual so nothing is picked for them.
/// </summary>
public class CharacterPointOfInterest : MonoBehaviour
{
	/// <summary>
	/// What the head looks at; null lets the head rest (or look at the camera when not manual).
	/// </summary>
	public Transform poi;

	/// <summary>
	/// The head that turns. Its forward axis is the facing, as for BureauBear's head.
	/// </summary>
	public Transform head;

	/// <summary>
	/// When set, the eased look is held relative to this moving transform (the shuttle a rider sits
	/// on), so the head turns with it instead of lagging behind its turns. Null eases in world space.
	/// </summary>
	public Transform baseTransform;

	/// <summary>
	/// Set when a script drives poi itself: with no poi the head then rests instead of looking at
	/// the camera.
	/// </summary>
	public bool manual;

	/// <summary>
	/// How fast the head eases toward its target; about 1/speed seconds to settle.
	/// </summary>
	public float speed = 3.0f;

	// The head never turns further than this from its rest facing.
	protected float maxAngle = 70.0f;

	// The head's rest facing and up, in the character's own frame, read at Start.
	protected Vector3 restForward;
	protected Vector3 restUp;

	// The eased look direction, kept in the frame of lookFrame (world space when lookFrame is null).
	protected Vector3 lookDirection;
	protected Transform lookFrame;
	protected bool haveRest;

	public void Start()
	{
		ReadRest();
	}

	protected void ReadRest()
	{
		if (head == null || haveRest)
		{
			return;
		}

		restForward = transform.InverseTransformDirection(head.forward);
		restUp = transform.InverseTransformDirection(head.up);
		lookDirection = head.forward;
		lookFrame = null;
		haveRest = true;
	}

	public void LateUpdate()
	{
		if (head == null)
		{
			return;
		}

		ReadRest();

		Vector3 rest = transform.TransformDirection(restForward);
		Vector3 up = transform.TransformDirection(restUp);

		// A script's poi comes first; without one, only an automatic look picks the camera.
		Transform target = poi;
		bool automatic = false;
		if (target == null && !manual && Camera.main != null)
		{
			target = Camera.main.transform;
			automatic = true;
		}

		Vector3 desired = rest;
		if (target != null)
		{
			Vector3 toTarget = target.position - head.position;
			if (toTarget.sqrMagnitude > 0.0001f)
			{
				toTarget.Normalize();
				float angle = Vector3.Angle(rest, toTarget);
				if (angle <= maxAngle)
				{
					desired = toTarget;
				}
				else if (!automatic)
				{
					// A poi outside the range is followed as far as the neck allows; the camera
					// behind the character is simply not looked at.
					desired = Vector3.RotateTowards(rest, toTarget, maxAngle * Mathf.Deg2Rad, 0.0f);
				}
			}
		}

		// A change of base carries the current look over into the new frame, so it does not jump.
		Transform frame = baseTransform;
		if (frame != lookFrame)
		{
			Vector3 world = lookFrame != null ? lookFrame.TransformDirection(lookDirection) : lookDirection;
			lookDirection = frame != null ? frame.InverseTransformDirection(world) : world;
			lookFrame = frame;
		}

		Vector3 desiredInFrame = frame != null ? frame.InverseTransformDirection(desired) : desired;
		lookDirection = Vector3.Slerp(lookDirection, desiredInFrame, Mathf.Clamp01(Time.deltaTime * speed));

		Vector3 look = frame != null ? frame.TransformDirection(lookDirection) : lookDirection;
		if (look.sqrMagnitude > 0.0001f)
		{
			head.rotation = Quaternion.LookRotation(look, up);
		}
	}
}
