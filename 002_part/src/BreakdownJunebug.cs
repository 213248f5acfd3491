using UnityEngine;

/// <summary>
/// Junebug rides in on the bike: until she dismounts she sits on the bike's seat and is carried by
/// it, with her NavMeshAgent off. Dismount (called by BreakdownBike during the pull-up) sets her
/// down on the nav mesh nearest to where she sits over dismountDuration seconds, the way a shuttle
/// rider gets off, then gives her agent back and fires junebug-dismounted.
/// </summary>
public class BreakdownJunebug : MonoBehaviour
{
	public static BreakdownJunebug main;

	/// <summary>
	/// Where she sits while riding; a transform carried by the bike.
	/// </summary>
	public Transform seat;

	public float dismountDuration = 1.0f;

	protected bool riding = true;
	protected bool dismounting;
	protected float dismountTime;
	protected Vector3 groundPosition;
	protected Quaternion groundRotation;
	protected Vector3 startPosition;
	protected Quaternion startRotation;
	protected NavMeshAgent agent;

	public void Awake()
	{
		if (!main)
		{
			main = this;
		}
	}

	public void Start()
	{
		agent = GetComponent<NavMeshAgent>();

		if (riding && agent != null)
		{
			agent.enabled = false;
		}
	}

	public void LateUpdate()
	{
		if (riding && seat != null)
		{
			transform.position = seat.position;
			transform.rotation = seat.rotation;
		}
		else if (dismounting)
		{
			dismountTime = Mathf.MoveTowards(dismountTime, 1.0f, Time.deltaTime / dismountDuration);
			// Starts from the seat as it keeps moving with the bike, or from where she was without one.
			Vector3 from = seat != null ? seat.position : startPosition;
			Quaternion fromRotation = seat != null ? seat.rotation : startRotation;
			transform.position = Vector3.Lerp(from, groundPosition, dismountTime);
			transform.rotation = Quaternion.Slerp(fromRotation, groundRotation, dismountTime);

			if (dismountTime == 1.0f)
			{
				dismounting = false;
				if (agent != null)
				{
					agent.enabled = true;
				}
				EventManager.TriggerEvent("junebug-dismounted");
			}
		}
	}

	public void Dismount()
	{
		// Only once: she is off the bike for good.
		if (!riding)
		{
			return;
		}
		riding = false;

		startPosition = transform.position;
		startRotation = transform.rotation;

		Vector3 landing = startPosition;
		NavMeshHit hit;
		// Snapped to the nav mesh within 5 units, so the agent can take over where she lands.
		if (NavMesh.SamplePosition(landing, out hit, 5.0f, -1))
		{
			landing = hit.position;
		}
		groundPosition = landing;

		// She ends upright, facing the way the seat faces, flattened onto the ground.
		Vector3 forward = transform.forward;
		forward.y = 0.0f;
		if (forward.sqrMagnitude < 0.0001f)
		{
			forward = Vector3.forward;
		}
		groundRotation = Quaternion.LookRotation(forward.normalized, Vector3.up);

		dismountTime = 0.0f;
		dismounting = true;
	}
}
