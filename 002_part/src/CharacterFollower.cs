using UnityEngine;

// Make a character follow another character.

public class CharacterFollower : MonoBehaviour {
	
	// Which character is the target?
	public NavMeshAgent target;
	
	// Stop if this close to target
	public float minRange = 1f;
	
	// Start if further than this distance to target
	public float maxRange = 3f;
	
	// Stop avoidance if the target moves at less than this angle greater to the goal.
	public float avoidanceAngle = 20f;
	
	// What state is the follower in?
	[HideInInspector]
	public CharacterFollowerState state;

	// The NavMeshAgent component attached to this object.
	protected NavMeshAgent agent;
	
	// How long the target has been idle.
	protected float targetIdleTime;
	
	// How long the follower has been idle.
	protected float followerIdleTime;
	
	// Optional alternative target that overrides the NavMeshAgent target. Use this to have a character follow another character along a path. It is the responsibility of the targetOverride to keep the path updated.
	[HideInInspector]
	public Transform targetOverride;
	
	// Set up references.
	public void Start () {
	
		// The follower starts idle and only moves once the target is farther than maxRange.
		agent = GetComponent<NavMeshAgent>();
		state = CharacterFollowerState.Idling;
	
	}
	
	// Follow the target.
	public void Update () {
	
		// Comparing with false uses Unity's object truthiness, so a destroyed target also stops
		// following.
		if (!agent.enabled || target == false) return;
		
		// An override takes over completely: range, idle and avoidance logic are all skipped while
		// it is set.
		if (targetOverride) {
			agent.SetDestination(targetOverride.position);
			return;
		}
		
		// Compute some helpful info about our current situation
		
		// The distance between us and the target.
		float distanceToTarget = Vector3.Distance(target.transform.position, transform.position);
		
		// How far away is the direction the target is going to go from the direction we're coming from, converted to degrees on domain [0, 180)
		float distanceError;
		
		// Normalized vector representing where the target is trying to go.
		// Can't take path because we don't know who first reached the target point, but if we ignore the avoidance state we can compute it.
		var direction = (target.transform.position - transform.position).normalized;
	
		// 0 degrees means the target is heading straight back toward the follower, so a small
		// error flags that the follower is in the way.
		distanceError = Vector3.Angle(-direction, target.desiredVelocity.normalized);
	
		// Find points at minimum target distance away from player and in the direction the player is trying to go
		Vector3 stickyDestination = target.transform.position - direction*minRange;
		// Avoidance falls back to the sticky point unless the blocking check below replaces it.
		Vector3 avoidanceDestination = stickyDestination;
		
		// Compute the direction the target is trying to go
		Vector3 targetDirection = (target.destination - target.transform.position).normalized;
		
		// Update how long the target has been idle for
		bool targetMoving = (target.velocity.magnitude > 0.01f);
		
		// Velocities under 0.01 count as idle to ignore jitter from the agent.
		if (targetMoving) {
			targetIdleTime = 0f;
		} else {
			targetIdleTime += Time.deltaTime;
		}
		
		// Update how long our follower has been idle for
		bool followerMoving = (agent.velocity.magnitude > 0.01f);
		
		if (followerMoving) {
			followerIdleTime = 0f;
		} else {
			followerIdleTime += Time.deltaTime;
		}
		
		
		// Check to see if target has suddenly stopped too close
		if (targetMoving && distanceToTarget < minRange && distanceError < avoidanceAngle) {
			// Find points at minimum target distance away from player and in the target direction
			Vector3 crossToTargetDirection = Quaternion.AngleAxis(90, Vector3.up) * targetDirection;
			
			// Projects the follower's offset onto the target's heading, then sidesteps minRange
			// perpendicular to it on whichever side the follower already is.
			Vector3 projectStickyToAvoidance = target.transform.position + Vector3.Project(-direction, targetDirection);
			
			// Which direction to choose said point
			float crossSign = Vector3.Dot(crossToTargetDirection, -direction) < 0 ? -1 : 1;
			
			// How far away to place point from stopped target
			avoidanceDestination = projectStickyToAvoidance + crossToTargetDirection * crossSign * minRange;
			// Avoiding is entered from any state, overriding the switch below for this frame.
			agent.Resume();
			state = CharacterFollowerState.Avoiding;
		}
		
		// The gap between minRange and maxRange is a hysteresis band, so a follower near the edge
		// does not start and stop every frame.
		switch (state) {
		
		case CharacterFollowerState.Idling:
			// Check to see if we should start moving
			if (distanceToTarget > maxRange) {
				followerIdleTime = 0f;
				agent.Resume();
				agent.SetDestination(stickyDestination);
				state = CharacterFollowerState.Following;
			}
			break;
		
		case CharacterFollowerState.Following:	
			// Being still for over a second while following is treated as stuck, not as having
			// arrived.
			if (followerIdleTime > 1f) {
				// If for some reason we get stuck, just stop.
				agent.Stop();
				state = CharacterFollowerState.Idling;
			} else {	
				agent.SetDestination(stickyDestination);
			}
			break;
			
		case CharacterFollowerState.Avoiding:
			// Avoidance ends once the target turns more than avoidanceAngle away from the
			// follower.
			if (distanceError > avoidanceAngle) {
				agent.Stop();
				state = CharacterFollowerState.Idling;
			} else {
				agent.SetDestination(avoidanceDestination);
			}
			break;

		}
	
	}	
	
}
