/*
 * Turns a bear's head toward the player while watched, otherwise toward a randomly chosen point of
 * interest, limiting the turn to yaw only and smoothing it. Start begins the idle animation at a
 * random phase, records the body's initial axes and starts the Gaze coroutine, which swaps the
 * point of interest every 5 to 14 whole seconds. LateUpdate reads whichever target is active.
 */
using UnityEngine;
using System.Collections;

public class BureauBear : MonoBehaviour 
{
	public Transform head;
	public Transform watchTarget;
	public Transform[] pointsOfInterest;
	public float watchTurnAngle = 45;

	protected Vector3 initialForward;
	protected Vector3 initialRight;

	protected float dampedAngle;
	protected float angleVelocity;

	protected Transform pointOfInterest;

	public void Start()
	{
		animation.Play("BearIdle");
		// A random start phase keeps several bears from idling in lockstep.
		animation["BearIdle"].normalizedTime = Random.value;

		initialForward = transform.forward;
		initialRight = transform.right;

		// The shared manager's first point gives LateUpdate a target before Gaze makes its first
		// pick.
		pointOfInterest = BureauBearManager.main.pointsOfInterest[0];

		StartCoroutine(Gaze());
	}	

	public void LateUpdate()
	{
		Transform t = watchTarget == null ? pointOfInterest : watchTarget;
		// LookAt only measures the wanted direction; the final line of this method overwrites
		// head.forward with a yaw-only rotation.
		head.LookAt(t);

		Vector3 headDirection = head.forward;
		headDirection.y = 0;
		headDirection.Normalize();

		float sign = Vector3.Dot(headDirection, initialRight) < 0 ? -1 : 1;
		// Vector3.Angle is never negative, so this clamps to 0..watchTurnAngle and the sign comes
		// from the right-axis test; a target 60° to the right with the default 45 gives +45.
		float angle = Mathf.Clamp(Vector3.Angle(headDirection, initialForward), -watchTurnAngle, watchTurnAngle);

		// A smooth time of one second eases the head toward the new angle instead of snapping it.
		dampedAngle = Mathf.SmoothDamp(dampedAngle, angle * sign, ref angleVelocity, 1);

		head.forward = Quaternion.Euler(new Vector3(0, dampedAngle, 0)) * initialForward;
	}	

	public void Watch(Transform t)
	{
		watchTarget = t;
	}

	public void Unwatch()
	{
		watchTarget = null;
	}

	public IEnumerator Gaze()
	{
		// Bears with no points of their own share the manager's list.
		Transform[] pois = pointsOfInterest.Length == 0 ? BureauBearManager.main.pointsOfInterest : pointsOfInterest;

		while(true)
		{
			pointOfInterest = pois[(int) (Random.value * pois.Length)];
			yield return new WaitForSeconds(Random.Range(5, 15));
		}
	}
}
