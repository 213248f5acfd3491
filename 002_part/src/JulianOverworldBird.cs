/*
 * Steers a bird toward a target on the ground plane each physics step: an ideal position and
 * heading advance at groundSpeed with a capped turn rate, biased to circle the destination, and
 * the transform is smoothed onto that point plus an elevation, faced along its motion and rolled
 * by its yaw change. HitTarget switches to a fly-through-then-circle mode that ends once the bird
 * drifts a quarter orbit radius from the target. The camera and agent read orbitFactor and roll.
 */
using UnityEngine;
using System;

public class JulianOverworldBird : MonoBehaviour
{
	public Transform target;
	public float groundSpeed;
	public float angularSpeed;
	public float elevationSpeed;
	public float orbitRadius;
	public float smoothTime;
	public float rollMultiplier;
	public Vector2 elevationRange;
	public Transform wings;

	/// <summary>
	/// The point steered on the ground; the visible transform trails it through SmoothDamp.
	/// </summary>
	[HideInInspector] public Vector3 idealPosition;
	[HideInInspector] public Vector3 idealForward;
	[HideInInspector] public float elevation;
	[HideInInspector] public float roll;
	/// <summary>
	/// 0 at orbitRadius or more from the destination, rising to 1 on it.
	/// </summary>
	[HideInInspector] public float orbitFactor;
	[HideInInspector] public bool hitTarget;
	protected Vector3 forwardVelocity;
	protected Vector3 positionVelocity;
	protected Vector3 lastPosition;
	protected Vector3 lastForward;
	protected Vector3 lastEulers;
	protected bool atCenter;
	protected Vector3 centerTarget;
	
	public void Start()
	{
		// lastPosition includes the elevation, matching the height the smoothed position aims for.
		lastPosition = transform.position + Vector3.up * elevation;
		lastForward = transform.forward;
		idealPosition = transform.position;
		idealForward = transform.forward;
		lastEulers = transform.localEulerAngles;
	}

	public void HitTarget()
	{
		atCenter = false;
		hitTarget = true;
	}

	public void ClearTarget()
	{
		atCenter = false;
		hitTarget = false;
	}
	
	public void FixedUpdate()
	{
		// Move towards target
		var destination = target.position;
		destination.y = 0f;

		if (hitTarget)
		{
			var targetLoc = destination;
			var curLoc = transform.position;
			curLoc.y = 0f;

			var distFromTargetX = Vector3.Distance(targetLoc, curLoc);

			// Once within 0.25 of the target horizontally, a circle center is fixed orbitRadius to
			// the left of the heading.
			if (!atCenter && distFromTargetX < 0.25f)
			{
				atCenter = true;

				var orbitDir = -Vector3.Cross(Vector3.up, idealForward);
				orbitDir.y = 0f;
				orbitDir.Normalize();
				destination = centerTarget = targetLoc + orbitDir * orbitRadius;
			}

			if (!atCenter)
			{
				var dirToTarget = (destination - transform.position);
				dirToTarget.y = 0f;
				dirToTarget.Normalize();
				
				// Until then the aim is pushed four orbit radii past the target, so with
				// orbitRadius 5 it sits 20 units beyond and the bird flies through.
				destination = centerTarget = destination + dirToTarget * orbitRadius * 4; // Center
			}			
			else
			{
				destination = centerTarget;

				// This distance is still from the target, not the center, so the mode ends once
				// the bird is a quarter radius away from the target.
				if (distFromTargetX > orbitRadius / 4f) // circled a little
				{
					atCenter = false;
					hitTarget = false;
				}
			}
		}

		var turnSpeed = angularSpeed * Mathf.Deg2Rad * Time.deltaTime;

		var tangent = Vector3.Cross(Vector3.up, idealForward);
		
		var distance = Vector3.Distance(idealPosition, destination);

		// orbitFactorX keeps the destination-based value for steering, while orbitFactor alone is
		// recomputed from the real target in center mode; distance 2.5 with orbitRadius 5 gives
		// 0.5.
		var orbitFactorX = orbitFactor = 1.0f - Mathf.Clamp01(distance / orbitRadius);

		if (atCenter)
		{
			orbitFactor = 1.0f - Mathf.Clamp01(Vector3.Distance(idealPosition, target.position) / orbitRadius);
		}

		// The aim point is offset by up to orbitRadius as the destination nears; factor 0.5 with
		// radius 5 gives 2.5.
		var compDist = Mathf.Lerp(0, orbitRadius, orbitFactorX);

		var toMove = destination - idealPosition;
		var toMoveNormalized = toMove.normalized;
		// tangent points right of the heading, so turnFactor is 1 when the destination lies to the
		// left, adding a further rightward shift to the aim.
		var turnFactor = Vector3.Dot(tangent, toMoveNormalized) < 0 ? 1 : 0;

		var desiredDir = (Vector3.Cross(Vector3.up, toMoveNormalized));
		var comp = destination + desiredDir * compDist + tangent * compDist * turnFactor;

		// Rotate towards ideal forward
		var optForward = (comp - idealPosition).normalized;
		// The turn is capped per step; angularSpeed 90 at a 0.02 s step allows 1.8 degrees.
		var newForward = Vector3.RotateTowards(idealForward, optForward, turnSpeed, 0);
		idealForward = newForward;

		// Move towards ideal forward ("flap wings")
		idealPosition += idealForward * Time.deltaTime * groundSpeed;
	
		// Get to target altitude
		elevation = Mathf.MoveTowards(elevation, distance < orbitRadius * 3 ? elevationRange.x : elevationRange.y, Time.deltaTime * elevationSpeed);
	
		// Fall towards ideal forward ("ground movement")
		var lerpedPos = Vector3.SmoothDamp(transform.position, idealPosition + Vector3.up * elevation, ref positionVelocity, smoothTime);
		transform.position = lerpedPos;

		// Face direction of travel
		var vel = transform.position - lastPosition;
		var dir = vel.normalized;
		// Facing is only updated when the bird actually moved this step.
		if (dir.sqrMagnitude > 0)
		{
			transform.forward = dir;
		}

		// Roll according to turn
		
		var newEulers = transform.localEulerAngles;
		// DeltaAngle wraps around, so yaw going from 350 to 10 counts as 20 degrees before
		// rollMultiplier.
		var dAngle = Mathf.DeltaAngle(lastEulers.y, newEulers.y);
		newEulers.z = roll = dAngle * rollMultiplier;
		transform.localEulerAngles = newEulers;

		// Store last position and forward
		lastPosition = transform.position;
		lastForward = transform.forward;
		lastEulers = transform.localEulerAngles;
	}

	public void Update()
	{
		// The wing shader is given the current time each frame.
		wings.renderer.material.SetFloat("_WingTime", Time.time);
	}

	public void OnDrawGizmos()
	{
		if (target != null)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawRay(target.position - Vector3.right * 0.5f, Vector3.right);
			Gizmos.DrawRay(target.position - Vector3.forward * 0.5f, Vector3.forward);
		}

		Gizmos.color = Color.blue;
		Gizmos.DrawRay(transform.position, transform.forward);
		Gizmos.color = Color.green;
		Gizmos.DrawRay(transform.position, transform.up);
	}

	/// <summary>
	/// Re-bases the last and ideal positions on the current transform so the next step steers from
	/// here, with lastPosition raised by elevation as in Start.
	/// </summary>
	public void SetLastProperties()
	{
		lastPosition = transform.position + Vector3.up * elevation;
		idealPosition = transform.position;
	}
}
