/*
 * Blends legacy Animation idle, walk and run states and adjusts the NavMeshAgent's speed from the
 * agent's smoothed desired velocity. It also turns a slowly moving character toward a diagonal
 * relative to a reference transform. OnEnable finds the three states by name suffix. Update damps
 * speed into dampedSpeed, ramps agent.speed and sets the blend weights. LateUpdate then reads
 * dampedSpeed to decide whether to take rotation over from the agent. Idle sits on layer 10, above
 * the layer-0 walk/run pair, so its weight overrides them.
 */
using UnityEngine;

[RequireComponent(typeof(NavMeshAgent))]
public class CharacterPlatformMovement : MonoBehaviour
{
	public bool autoRotate = true;
	public Transform autoRotateTransform;
	public float autoRotateThreshold = 1.0f;
	public float minSpeed = 1.5f;
	public float maxSpeed = 5.0f;
	public float runThreshold = 2.0f;
	public float initialTimeOffset = 0.0f;
	public float idleAnimationSpeed = 1.0f;
	public float walkAnimationSpeed = 1.0f;
	public float runAnimationSpeed = 1.0f;
	public float mobility = 1.0f;
	
	[HideInInspector]
	public bool idling;
	[HideInInspector]
	public float dampedSpeed;
	[HideInInspector]
	public NavMeshAgent agent;
	[HideInInspector]
	public AnimationState idleState;
	[HideInInspector]
	public AnimationState walkState;
	[HideInInspector]
	public AnimationState runState;
	
	[HideInInspector]
	public float idleFactor = 1.0f;
	[HideInInspector]
	public float mobilityFactor = 1.0f;
	[HideInInspector]
	public float animationSpeedFactor = 1.0f;
	
	protected float rotationTime;
	protected Quaternion startRotation;
	protected Quaternion endRotation;
	protected float dampedSpeedVelocity;
	
	public virtual void Start()
	{
		agent = GetComponent<NavMeshAgent>();
	}
	
	public virtual void SetupAnimations()
	{
		// Each suffix must match some state, because all three states are configured below; when
		// several states match a suffix, the last one wins.
		foreach (AnimationState state in animation)
		{
			if (state.name.EndsWith("Idle"))
			{
				idleState = state;
			}
			if (state.name.EndsWith("Walk"))
			{
				walkState = state;
			}
			if (state.name.EndsWith("Run"))
			{
				runState = state;
			}
		}
		
		idleState.enabled = true;
		idleState.layer = 10;
		idleState.weight = 1.0f;
		
		walkState.enabled = true;
		walkState.layer = 0;
		walkState.weight = 1.0f;
		
		runState.enabled = true;
		runState.layer = 0;
		runState.weight = 0.0f;
		
		idleState.speed = idleAnimationSpeed;
		// Keeps walk and run on layer 0 in step, so blending between them stays aligned in time.
		animation.SyncLayer(0);
		
		walkState.normalizedTime = initialTimeOffset;
		runState.normalizedTime = initialTimeOffset;
	}
	
	public virtual void OnEnable()
	{
		SetupAnimations();
	}
	
	public virtual void Update()
	{
		float desiredSpeed = agent.enabled ? agent.desiredVelocity.magnitude : 0;
		dampedSpeed = Mathf.SmoothDamp(dampedSpeed, desiredSpeed, ref dampedSpeedVelocity, 0.2f);
		
		if (agent.enabled && !agent.isOnOffMeshLink)
		{
			// With default speeds and mobility * mobilityFactor = 0.5, the cap is 1.5 + 0.5 * 3.5
			// = 3.25.
			float currentMaxSpeed = Mathf.Lerp(minSpeed, maxSpeed, mobility * mobilityFactor);
			float currentSpeed = dampedSpeed;
			// Example: dampedSpeed 3.25 gives (3.25 - 1.5) / 3.5 = 0.5, so walk and run each get
			// weight 0.5.
			float walkFactor = Mathf.Clamp01((currentSpeed - minSpeed) / (maxSpeed - minSpeed));
			
			float targetSpeed = (agent.remainingDistance > runThreshold) ? maxSpeed : minSpeed;
			// Speed moves at most 5 per second toward maxSpeed while the remaining distance
			// exceeds runThreshold, and toward minSpeed otherwise.
			agent.speed = Mathf.MoveTowards(agent.speed, targetSpeed, Time.deltaTime * 5.0f);
			
			if (agent.speed > currentMaxSpeed)
			{
				agent.speed = currentMaxSpeed;
			}
			
			// Idle weight falls linearly from idleFactor at standstill to 0 at minSpeed; for
			// example, 0.75 gives 0.5 * idleFactor.
			idleState.weight = (1.0f - Mathf.Clamp01(currentSpeed / minSpeed)) * idleFactor;
			runState.weight = walkFactor;
			walkState.weight = 1.0f - walkFactor;
			
			runState.speed = walkState.speed = Mathf.Lerp(walkAnimationSpeed, runAnimationSpeed, walkFactor) * animationSpeedFactor;
		}
		else
		{
			// While the agent is disabled or on an off-mesh link, idle fades in at 2 per second.
			idleState.weight = Mathf.MoveTowards(idleState.weight, 1, Time.deltaTime * 2);
		}
		
		if (idleState.weight > 0.9f)
		{
			idling = true;
		}
		// Latch: once idle has dominated and its weight drops below 0.9, the walk and run cycles
		// restart at 0.25 or 0.75. The choice depends on which side of the character the steering
		// target lies.
		if (idling && idleState.weight < 0.9f)
		{
			Vector3 heading = agent.steeringTarget - transform.position;
			heading.y = 0;
			heading.Normalize();
			
			float startOffset = Vector3.Dot(transform.right, heading) < 0 ? 0.25f : 0.75f;
			runState.normalizedTime = walkState.normalizedTime = startOffset;
			
			idling = false;
		}
	}
	
	public virtual void LateUpdate()
	{
		if (agent.enabled && autoRotate && !agent.isOnOffMeshLink)
		{
			UpdateIdleRotation();
		}
		else
		{
			agent.updateRotation = true;
		}
	}
	
	public virtual void UpdateIdleRotation()
	{
		float agentDampedSpeed = dampedSpeed;
		// Auto-rotation applies only between 0.01 and autoRotateThreshold; outside that band the
		// agent rotates itself.
		if (agentDampedSpeed < autoRotateThreshold && agentDampedSpeed > 0.01f)
		{
			if (agent.updateRotation)
			{
				// Falls back to Camera.main when no reference transform is set.
				Transform rotationTransform = autoRotateTransform != null ? autoRotateTransform : Camera.main.transform;
				Vector3 currentDirection = transform.forward;
				Vector3 desiredDirection = -rotationTransform.forward;
				currentDirection.y = 0;
				desiredDirection.y = 0;
				currentDirection.Normalize();
				desiredDirection.Normalize();
				
				float angle = Vector3.Angle(currentDirection, desiredDirection);
				// Rotation starts only at 45–135° from the reversed reference forward. Facing is
				// snapped to the nearest diagonal in reference space, so local (0.9, 0, 0.2)
				// becomes (1, 0, 1).
				if (angle > 45 && angle < 135)
				{
					Vector3 idleDirection = rotationTransform.InverseTransformDirection(transform.forward);
					idleDirection.x = idleDirection.x < 0 ? -1 : 1;
					idleDirection.z = idleDirection.z < 0 ? -1 : 1;
					idleDirection.Normalize();
					idleDirection = rotationTransform.TransformDirection(idleDirection);
					idleDirection.y = 0;
					
					rotationTime = 0;
					startRotation = transform.rotation;
					endRotation = Quaternion.LookRotation(idleDirection);
					// Cleared updateRotation marks a turn in progress; the slerp below completes
					// it in 0.25 s.
					agent.updateRotation = false;
				}
			}
		}
		else
		{
			agent.updateRotation = true;
		}
		
		if (!agent.updateRotation)
		{
			rotationTime = Mathf.MoveTowards(rotationTime, 1, Time.deltaTime * 4);
			transform.rotation = Quaternion.Slerp(startRotation, endRotation, rotationTime);
		}
	}
	
	/// <summary>
	/// Flattens and normalizes a direction, applying the same diagonal snap as UpdateIdleRotation
	/// when autoRotate is set and the angle is within 45–135°.
	/// </summary>
	public virtual Vector3 AutoRotateDirection( Vector3 direction )
	{
		direction.y = 0;
		direction.Normalize();
		
		if (autoRotate)
		{
			Transform rotationTransform = autoRotateTransform != null ? autoRotateTransform : Camera.main.transform;
			Vector3 movingDirection = -rotationTransform.forward;
			movingDirection.y = 0;
			movingDirection.Normalize();
			
			float angle = Vector3.Angle(direction, movingDirection);
			if (angle > 45 && angle < 135)
			{
				direction = rotationTransform.InverseTransformDirection(direction);
				direction.x = direction.x < 0 ? -1 : 1;
				direction.z = direction.z < 0 ? -1 : 1;
				direction.Normalize();
				direction = rotationTransform.TransformDirection(direction);
				direction.y = 0;
			}
		}
		
		return direction;
	}
}
