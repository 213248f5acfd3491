using UnityEngine;

/// <summary>
/// Drives itself from the navmesh path each frame while drivable; the agent only plans, since its
/// own position and rotation updates are turned off.
/// </summary>
public class DistilleryShuttle : MonoBehaviour {

	/// <summary>
	/// The first instance to wake claims this; later instances leave it as is.
	/// </summary>
	public static DistilleryShuttle main;

	// How far the wheels are from eachother
	public float axleExtent;

	// How far the wheels are from the center of the shuttle
	public float wheelExtent;

	// The radius of the wheels
	public float wheelRadius;

	// The maximum angle that the wheels can turn
	public float maxSteeringAngle;

	// The minimum speed that the shuttle can move at normally
	public float minSpeed;

	// The maximum speed that the shuttle can move at
	public float maxSpeed;

	// The speed that the shuttle uses when wanting to be cautious
	public float cautiousSpeed;

	// The maximum speed that the shuttle can move in reverse
	public float maxSpeedReverse;

	// The maximum acceleration for the shuttle
	public float acceleration;

	// The minimum distance that the shuttle will try to stop from its target (in meters)
	public float stoppingDistance;

	// How large the heading angle to the target needs to be before the shuttle will consider reversing (in degrees)
	public float reverseAngle;

	// How close the shuttle will be to its target before just reversing all the way to it (in meters)
	public float reverseDistance;

	// The turn radius of the shuttle
	public float turnRadius;

	// Multiplier when rotating the wheel
	public float steeringWheelFactor;

	// Some spring constants
	public float springFactor;
	public float springDamping;
	public float springTimescale;

	// How much to rotate the suspension for extra goofy wobbliness
	public float suspensionFactor;

	// How many seconds to wait before deciding the shuttle is in a jam and getting reset
	public float jamWorkaroundTimeout;

	// The navmesh agent that tries to provide pathfinding data
	[HideInInspector]
	public NavMeshAgent agent;

	// The navmesh obstacles that are attached to this shuttle
	[HideInInspector]
	public NavMeshObstacle[] obstacles;

	// Whether the shuttle is going forward or in reverse
	[System.NonSerialized]
	[HideInInspector]
	public int driveDirection;

	// How fast the shuttle is currently going (positive = forward, negative = backward)
	[System.NonSerialized]
	[HideInInspector]
	public float speed;

	// What angle the steering wheels are at
	[System.NonSerialized]
	[HideInInspector]
	public float steeringAngle;

	// How far the shell of the shuttle has traveled, used to calculate wheel rotation
	[System.NonSerialized]
	[HideInInspector]
	public float travelDistance;

	// Whether the shuttle is standing still
	[System.NonSerialized]
	[HideInInspector]
	public bool idling;

	// How far away the target is, in a signed sense (negative meaning facing the other way)
	[System.NonSerialized]
	[HideInInspector]
	public float distanceToTarget;

	// The position in the world to try to follow
	[System.NonSerialized]
	[HideInInspector]
	public Vector3 inputPosition;

	// The most recent position the navmesh has queried against
	[System.NonSerialized]
	[HideInInspector]
	public Vector3 targetPosition;

	// A path spline generated from the navmesh
	[System.NonSerialized]
	[HideInInspector]
	public Spline spline;

	// How much to pitch the body for goofy reasons
	[System.NonSerialized]
	[HideInInspector]
	public float bodyPitch;

	// How much to roll the body for goofy reasons
	[System.NonSerialized]
	[HideInInspector]
	public float bodyRoll;

	// How much to pitch the suspension for goofy reasons
	[System.NonSerialized]
	[HideInInspector]
	public float suspensionPitch;

	// How much to roll the suspenison for goofy reasons
	[System.NonSerialized]
	[HideInInspector]
	public float suspensionRoll;

	// How much the steering wheel is rotated
	[System.NonSerialized]
	[HideInInspector]
	public float wheelRotation;

	// The number of passengers currently in the shuttle
	[System.NonSerialized]
	[HideInInspector]
	public int loadedPassengers;

	// The number of passengers the shuttle needs to carry
	[System.NonSerialized]
	[HideInInspector]
	public int totalPassengers;

	// Whether the shuttle should be able to be driven or not
	[System.NonSerialized]
	[HideInInspector]
	public bool drivable;

	// Whether to let the shuttle reverse to its target from any distance
	[System.NonSerialized]
	[HideInInspector]
	public bool forceReverse;

	// Whether the shuttle is in a shuttle only area
	[System.NonSerialized]
	[HideInInspector]
	public bool shuttleOnlyArea;

	// How much clearance the shuttle has in each direction
	[System.NonSerialized]
	[HideInInspector]
	public float clearanceLeft;
	[System.NonSerialized]
	[HideInInspector]
	public float clearanceRight;
	[System.NonSerialized]
	[HideInInspector]
	public float clearanceFront;
	[System.NonSerialized]
	[HideInInspector]
	public float clearanceBack;

	// Whether we should be doing a hard break maneuver
	[System.NonSerialized]
	[HideInInspector]
	public bool hardBreak;

	// Whether we're doing a backwards turning maneuver
	[System.NonSerialized]
	[HideInInspector]
	public bool backingUpForTurn;

	// The last hint used
	[System.NonSerialized]
	[HideInInspector]
	public DistilleryShuttleHint hint;

	// Whether to ignore all clearance for the next update
	[System.NonSerialized]
	[HideInInspector]
	public bool ignoreClearance;

	// Whether the shuttle has all of the passengers it needs
	[System.NonSerialized]
	[HideInInspector]
	public bool haveAllPassengers;

	// The shuttle's body transform
	public Transform body;

	// The shuttle's suspension transform
	public Transform suspension;

	// The shuttle's front wheel transforms
	public Transform frontWheelLeft;
	public Transform frontWheelRight;

	// The shuttle's back wheel transforms
	public Transform backWheelLeft;
	public Transform backWheelRight;

	// The shuttle's steering wheel transform
	public Transform steeringWheel;

	// The shuttle's headlights
	public Light headlights;
	public Light headlightsAmbient;
	public Transform headlightsGeom;
	public Transform headlightsGlow;

	// The amount the headlights are currently lit
	[HideInInspector]
	public float lights;

	// Whether we are trying to enable the headlights right now or not
	[HideInInspector]
	public bool enableHeadlights;

	protected float wheelCircumference;

	protected float steeringVelocity;

	protected float idealSteeringAngle;

	protected Vector3 backWheelLeftLastPos;
	protected Vector3 backWheelRightLastPos;

	protected float backWheelLeftTravelDistance;
	protected float backWheelRightTravelDistance;

	protected float bodyPitchVelocity;
	protected float bodyPitchTarget;

	protected float accelerationVelocity;
	protected float accelerationVelocityTarget;
	protected Vector3 suspensionNormal;
	protected Vector3 suspensionNormalVelocity;

	protected Vector3 backupStartPosition;
	protected float jamWorkaroundTime;

public void Awake () {
	if (!main) {
		main = this;
	}

	agent = GetComponent<NavMeshAgent>();
	// The agent must not move or turn the transform, because UpdateDrive and UpdateSurface place
	// the shuttle themselves.
	agent.updatePosition = false;
	agent.updateRotation = false;

	obstacles = GetComponentsInChildren<NavMeshObstacle>();
}

public void Start () {
	enableHeadlights = true;
	idling = true;
	driveDirection = 1;

	// Converts distance rolled into degrees of wheel spin; a wheelRadius of 0 gives 0 here and
	// infinite angles later.
	wheelCircumference = 2 * Mathf.PI * wheelRadius;

	backWheelLeftLastPos = backWheelLeft.position;
	backWheelRightLastPos = backWheelRight.position;

	suspensionNormal = transform.up;

	// Infinity means no wall was found within the probe range, so nothing limits turning or
	// braking until the first probe.
	clearanceLeft = clearanceRight = clearanceFront = clearanceBack = Mathf.Infinity;

	UpdateSurface();

	EventManager.AddEventListener("shuttle-hard-reset", HardReset, false);
}

public void Update () {
	// A tour with zero passengers never counts as full, so the obstacles stay on.
	if (totalPassengers > 0 && totalPassengers == loadedPassengers) {
		haveAllPassengers = true;

		// Disable navmesh obstacles when we have all of the passengers so the shuttle goes straight at its target instead of waiting for them
		foreach (NavMeshObstacle obstacle in obstacles) {
			obstacle.enabled = false;
		}
	} else {
		haveAllPassengers = false;

		// Otherwise, enable navmesh obstacles so the shuttle slows down close to the passengers
		foreach (NavMeshObstacle obstacle in obstacles) {
			obstacle.enabled = true;
		}
	}

	if (drivable) {
		agent.enabled = true;
		// Keep the agent's simulated position on the shuttle, since it does not move the transform.
		agent.nextPosition = transform.position;

		// The order matters: clearance feeds the reverse and brake choices, the target feeds
		// steering, steering limits speed, and speed drives the motion.
		UpdateClearance();

		UpdateNavigation();

		UpdateTarget();

		UpdateSteering();

		UpdateSpeed();

		UpdateDrive();

		UpdateJamWorkaround();
	} else {
		// The agent is switched off while undrivable so it does not plan or move on its own.
		agent.enabled = false;
	}

	// An idle shuttle keeps its last ground fit, which saves four raycasts a frame while parked.
	if (!idling) {
		UpdateSurface();
	}

	UpdateLights();
}

public void FixedUpdate () {
	// Default to not being in a shuttle-only area
	shuttleOnlyArea = false;
}

public void SetTarget (Vector3 pos) {
	// Drop a marker in the world at our target, and send the shell there
	Marker.main.Drop(pos, false, false);
	// The goal is pushed out of the two turning circles, because a point inside them cannot be
	// reached by driving forward.
	inputPosition = Deblind(pos);
}

public void UpdateClearance () {
	// Bounce some rays to the sides of the shuttle to see how much room it has left to move
	NavMeshHit hit;
	// -1 sets every area bit, so any navmesh area can stop a probe.
	int layerMask = -1;
	// Each probe that misses keeps Infinity, so stale walls from the last frame are never kept.
	clearanceLeft = clearanceRight = clearanceFront = clearanceBack = Mathf.Infinity;

	// Unless we're supposed to ignore clearance
	if (ignoreClearance) {
		return;
	}

	// Check to the right
	if (NavMesh.Raycast(transform.position, transform.position + transform.right * turnRadius * 2, out hit, layerMask)) {
		clearanceRight = hit.distance;
		Debug.DrawRay(hit.position, Vector3.up, Color.red);
	}

	// Check to the left
	if (NavMesh.Raycast(transform.position, transform.position - transform.right * turnRadius * 2, out hit, layerMask)) {
		clearanceLeft = hit.distance;
		Debug.DrawRay(hit.position, Vector3.up, Color.red);
	}

	// Check forwards
	if (NavMesh.Raycast(transform.position, transform.position + transform.forward * (turnRadius + wheelExtent), out hit, layerMask)) {
		clearanceFront = hit.distance;
		Debug.DrawRay(hit.position, Vector3.up, Color.red);
	}

	// Check backwards
	if (NavMesh.Raycast(transform.position, transform.position - transform.forward * (turnRadius + wheelExtent), out hit, layerMask)) {
		clearanceBack = hit.distance;
		Debug.DrawRay(hit.position, Vector3.up, Color.red);
	}
}

public void UpdateNavigation () {
	agent.SetDestination(inputPosition);

	spline = new Spline(agent.path.corners);

	// Before we can use the path to generate steering directions, we need to de-blind it to model the turning abilities of the shuttle
	if (agent.path.corners.Length > 2) {
		// If every corner lies in a turning circle, this keeps the final destination as the
		// target.
		targetPosition = agent.destination;

		// Run through the path until we find a point that's not blind
		foreach (Vector3 p in agent.path.corners) {
			if (InBlindSpot(p)) {
				continue;
			}

			targetPosition = p;
			break;
		}
	} else {
		// If we don't have enough corners to bother with a spline, the steering target is good enough
		targetPosition = agent.steeringTarget;
	}

	Vector3 heading = GetHeading();

	float heada = Vector3.Angle(transform.forward, heading);
	float r = Vector3.Distance(transform.position, targetPosition);
	// forceReverse makes the distance limit infinite, so only the angle test decides.
	float reverse = forceReverse ? Mathf.Infinity : reverseDistance;

	// Should we drive backwards?
	if (heada < 180.0f - reverseAngle || r > reverse) {
		driveDirection = 1;
	} else {
		driveDirection = -1;
	}

	// Ahead of the front wheels, the room must cover the larger of four stopping distances and one
	// second of travel at the current speed, or the shuttle switches to reverse and brakes.
	if (speed > 0 && clearanceFront - wheelExtent < Mathf.Max(stoppingDistance * 4, Mathf.Abs(speed))) {
		driveDirection = -1;
		hardBreak = true;
	}

	// Backing up uses a single stopping distance, which is shorter than the forward margin.
	if (speed < 0 && clearanceBack - wheelExtent < Mathf.Max(stoppingDistance, Mathf.Abs(speed))) {
		driveDirection = 1;
		hardBreak = true;
	}

	// A turn begun by backing up keeps reversing until the shuttle has moved one turn radius from
	// where it started.
	if (backingUpForTurn && Vector3.Distance(transform.position, backupStartPosition) < turnRadius) {
		driveDirection = -1;

		Debug.DrawLine(transform.position, backupStartPosition, Color.magenta);
	}

	// Reverse was chosen while still rolling forward faster than 1 and the last update was slowing
	// down, so it brakes instead of only using the acceleration sign.
	if (Mathf.Abs(speed) > 1 && driveDirection < 0 && speed > 0 && accelerationVelocityTarget < 0) {
		hardBreak = true;
	}

	// Once slow and speeding up again, braking stops so the shuttle can pull away.
	if (accelerationVelocity > 0 && Mathf.Abs(speed) < cautiousSpeed) {
		hardBreak = false;
	}

	if (hardBreak) {
		Debug.DrawRay(transform.position, transform.forward * 5, Color.red);
	}
}

public void UpdateTarget () {
	Vector3 heading = GetHeading();

	// The branch of code below deals with our target being in the blind spot of a turning shuttle
	Vector3 left = transform.position - transform.right * turnRadius;
	Vector3 right = transform.position + transform.right * turnRadius;

	// The target lies inside one of the turning circles, where the path's remaining distance says
	// nothing useful.
	if (Vector3.Distance(targetPosition, left) < turnRadius || Vector3.Distance(targetPosition, right) < turnRadius) {
		Plane plane = new Plane(transform.forward, transform.position);

		distanceToTarget = plane.GetDistanceToPoint(targetPosition);

		// Behind the shuttle, a target more than one turn radius to the side counts as ahead at
		// the same distance so it is driven past; otherwise the shuttle stays put.
		if (distanceToTarget < 0) {
			plane = new Plane(transform.right, transform.position);

			if (Mathf.Abs(plane.GetDistanceToPoint(targetPosition)) > turnRadius) {
				distanceToTarget = Mathf.Abs(distanceToTarget);
			} else {
				distanceToTarget = 0;
			}
		}

		return;
	}

	int delta = Vector3.Dot(transform.forward, heading) < 0 ? -1 : 1;

	// remainingDistance has no sign, so it is signed by whether the heading points ahead or
	// behind.
	distanceToTarget = agent.remainingDistance * delta;
}

public void UpdateSteering () {
	// Draw the path as visible to us
	foreach (Vector3 p in agent.path.corners) {
		Debug.DrawRay(p, Vector3.up, Color.yellow);
	}

	float target;
	float a;

	// Within one wheelExtent of the target the steering is held, so small errors do not swing the
	// wheels back and forth.
	if (Mathf.Abs(distanceToTarget) < wheelExtent) {
		target = steeringAngle;
	} else {

		// The first branch above tries to keep us from doing extremely dumb things, like turning wildly around when we're on top of our target

		Vector3 forward = transform.forward;
		// Angles are taken on the ground plane, so slopes do not count as steering.
		forward.y = 0;
		forward.Normalize();
		Vector3 right = transform.right;
		right.y = 0;
		right.Normalize();

		Vector3 heading = GetHeading();
		heading.y = 0;
		heading.Normalize();

		// The sign of the steer: positive turns right, negative turns left.
		int a180 = Vector3.Dot(right, heading) < 0 ? -1 : 1;

		Vector3 actualHeading = agent.destination - transform.position;
		actualHeading.y = 0;
		actualHeading.Normalize();

		// Handling of the odd 180 degree turns
		if (Vector3.Dot(forward, heading) < 0) {
			if (!canTurnLeft) {
				a180 = 1;
			}

			if (!canTurnRight) {
				a180 = -1;
			}
		}

		// Backing up while the real destination is in front: steer hard the other way to swing the
		// nose toward it, the three-point turn move.
		if (Vector3.Angle(forward, actualHeading) < 180.0f - reverseAngle && speed < 0) {
			Debug.DrawRay(transform.position, -forward * 5, Color.green);

			if (!backingUpForTurn) {
				backingUpForTurn = true;
				backupStartPosition = transform.position;
			}

			if (Vector3.Dot(right, actualHeading) < 0) {
				a180 = 1;
			} else {
				a180 = -1;
			}

			a = maxSteeringAngle;

			heading -= actualHeading;

			// Near a stop and about to speed up forward, the steer flips so the pull-away keeps
			// turning the same way.
			if (Mathf.Abs(speed) < 1 && accelerationVelocityTarget > 0) {
				a180 = -a180;
			}
		} else {
			backingUpForTurn = false;

			if (driveDirection > 0) {
				// In reverse, the angle is measured from the rear.
				a = Mathf.Min(Vector3.Angle(forward, heading), maxSteeringAngle);
			} else {
				a = Mathf.Min(Vector3.Angle(-forward, heading), maxSteeringAngle);
			}
		}

		target = a * a180;
	}

	// The ideal angle moves at most twice maxSteeringAngle per second, and the SmoothDamp over
	// 0.25 s then softens the wheel movement.
	idealSteeringAngle = Mathf.MoveTowards(idealSteeringAngle, target, Time.deltaTime * maxSteeringAngle * 2);
	steeringAngle = Mathf.SmoothDamp(steeringAngle, idealSteeringAngle, ref steeringVelocity, 0.25f, Mathf.Infinity, Time.deltaTime);
}

public void UpdateSpeed () {
	bool oldIdling = idling;

	accelerationVelocityTarget = 0;

	// Full lock halves the top speed; for example, maxSpeed 10 at half lock gives 7.5.
	float steerFactor = Mathf.Abs(steeringAngle) / maxSteeringAngle;
	float maxSpd = speed < 0 ? maxSpeedReverse : maxSpeed;

	// maxSpd follows the sign of speed, not of driveDirection, so the reverse limit applies only
	// once the shuttle is moving backward.
	maxSpd = Mathf.Lerp(maxSpd, maxSpd * 0.5F, steerFactor);

	float dTarget = distanceToTarget;

	// If we are in forward gear, don't pay attention to negatives
	if (driveDirection > 0 && Mathf.Abs(distanceToTarget) > wheelExtent) {
		dTarget = Mathf.Abs(dTarget);
	}

	// A distance under minSpeed with speed also under minSpeed counts as arrived; speed snaps to 0
	// with no slowing down.
	if (Mathf.Abs(dTarget) < minSpeed && Mathf.Abs(speed) < minSpeed) {
		// Not enough error to go anywhere

		hardBreak = false;

		idling = true;
		speed = 0;
		accelerationVelocityTarget = 0;
	} else {
		idling = false;

		// dSpeed is the sign of the target's side, so the braking model runs in the direction the
		// target lies.
		float dSpeed = distanceToTarget < 0 ? -1 : 1,
					accel = acceleration,
					spd = dSpeed * Mathf.Abs(speed),
					deltaSpeed = dSpeed * accel,
					i = 0;

		// Simulate braking from the current speed to see where we would end up relative to the target
		while (Mathf.Abs(spd) > stoppingDistance) {
			spd -= deltaSpeed;

			float dTargetDirection = dTarget < 0 ? -1 : 1;

			dTarget -= spd;
			int after = dTarget < 0 ? -1 : 1;

			// Stop simulating once we pass the target, or after a few steps
			if (dTargetDirection * after < 0 || i++ > 5) {
				break;
			}
		}

		// Accelerate towards the side of the target we would end up on
		float accelNeeded = dTarget;
		accelNeeded -= speed;
		accelNeeded = accelNeeded < 0 ? -1 : 1;

		accel *= accelNeeded;

		accelerationVelocityTarget = accel;

		speed += accel * Time.deltaTime;

		// The clamp is symmetric, with maxSpd already picked for the current direction.
		if (speed > maxSpd) {
			speed = maxSpd;
		}

		if (speed < -maxSpd) {
			speed = -maxSpd;
		}
	}

	if (hardBreak) {
		// Hard braking sheds up to one acceleration per second, which adds to whatever the speed
		// step above did.
		speed = Mathf.MoveTowards(speed, 0, Time.deltaTime * acceleration);
	}

	accelerationVelocity = Mathf.MoveTowards(accelerationVelocity, accelerationVelocityTarget, Time.deltaTime * 4);

	// Clear hard break for the next update
	hardBreak = false;

	if (idling != oldIdling) {
		if (idling) {
			EventManager.TriggerEvent("shuttle-stopped-moving");
		} else {
			EventManager.TriggerEvent("shuttle-started-moving");
		}
	}
}

public void UpdateDrive () {
	// Move the front axle along the steered direction while keeping the axles a fixed distance apart,
	// then place the shuttle halfway between the back axle and the new front axle
	float spansuspension = wheelExtent * 2;
	float length = speed * Time.deltaTime;
	float outside = (spansuspension - length) * Mathf.Cos(steeringAngle * Mathf.Deg2Rad);
	// With steering 0, outside = span-length, so moveAmount =
	// sqrt((span-length)^2+length(2span-length)) - (span-length) = span - (span-length) = length.
	float inside = length * (2 * spansuspension - length);
	float moveAmount = Mathf.Sqrt(outside * outside + inside) - outside;

	Vector3 newFront = Quaternion.LookRotation(transform.forward) * Quaternion.Euler(0, steeringAngle, 0) * Vector3.forward;
	Vector3 bottomLeft = transform.position - transform.forward * (wheelExtent - length);
	Vector3 topRight = transform.position + transform.forward * wheelExtent + newFront * moveAmount;

	Vector3 center = (topRight + bottomLeft) / 2;
	Vector3 ff = (topRight - bottomLeft).normalized;

	if (!idling) {
		int direction = speed < 0 ? -1 : 1;

		// Distance is signed by the speed direction, so the wheels spin backward in reverse.
		travelDistance += Vector3.Distance(center, transform.position) * direction;

		// The back wheels use their own travel, measured before the move, so on curves the left
		// and right wheels turn by different amounts.
		backWheelLeftTravelDistance += Vector3.Distance(backWheelLeftLastPos, backWheelLeft.position) * direction;
		backWheelRightTravelDistance += Vector3.Distance(backWheelRightLastPos, backWheelRight.position) * direction;

		backWheelLeftLastPos = backWheelLeft.position;
		backWheelRightLastPos = backWheelRight.position;

		transform.position = center;
		transform.forward = ff;
	}

	float realTravelDistance = (travelDistance / wheelCircumference) * 360;
	float realbackWheelLeftTravelDistance = (backWheelLeftTravelDistance / wheelCircumference) * 360;
	float realbackWheelRightTravelDistance = (backWheelRightTravelDistance / wheelCircumference) * 360;

	frontWheelLeft.localEulerAngles = new Vector3(realTravelDistance, steeringAngle, 0);
	// The right wheels are turned 180 degrees around, so their spin is negated to roll the same
	// way.
	frontWheelRight.localEulerAngles = new Vector3(-realTravelDistance, steeringAngle + 180, 0);
	backWheelLeft.localEulerAngles = new Vector3(realbackWheelLeftTravelDistance, 0, 0);
	backWheelRight.localEulerAngles = new Vector3(-realbackWheelRightTravelDistance, 180, 0);

	float normalizedAcceleration = accelerationVelocity / acceleration;
	// At 80% of maxSpeed and above, damp is 0, so the body only pitches at lower speeds.
	float normalizedSpeed = 1 - Mathf.Clamp01(Mathf.Abs(speed) / (maxSpeed * 0.8f));
	float damp = normalizedSpeed * Lerp.Linear(1, 0, normalizedSpeed, 0.8f, 0.2f);

	bodyPitchTarget = damp * normalizedAcceleration;

	// A damped spring stepped once per frame with springTimescale as its time step, so how fast it
	// settles depends on frame rate.
	bodyPitchVelocity = (bodyPitchVelocity + -springFactor * (bodyPitch - bodyPitchTarget) * springTimescale) * (1 - (1 - springDamping) * springTimescale);
	bodyPitch += bodyPitchVelocity * springTimescale;

	bodyRoll = -(steeringAngle / maxSteeringAngle) * (Mathf.Abs(speed) / maxSpeed);
	body.localEulerAngles = new Vector3(-bodyPitch * 2, bodyRoll * 5, 0);

	wheelRotation = ((steeringAngle / maxSteeringAngle) * steeringWheelFactor);
	steeringWheel.localEulerAngles = new Vector3(0, 0, wheelRotation);
}

public void UpdateSurface () {
	// Construct a plane to make the wheels look like they're hugging the ground based on their localPosition

	frontWheelLeft.localPosition = new Vector3(-axleExtent, wheelRadius, wheelExtent);
	frontWheelRight.localPosition = new Vector3(axleExtent, wheelRadius, wheelExtent);
	backWheelLeft.localPosition = new Vector3(-axleExtent, wheelRadius, -wheelExtent);
	backWheelRight.localPosition = new Vector3(axleExtent, wheelRadius, -wheelExtent);

	Vector3 v;
	RaycastHit hit;
	Vector3 offset = -transform.up*wheelRadius;
	Vector3 floorLeft, floorRight, floorBack, floorFront;

	floorLeft = frontWheelLeft.position;
	floorRight = frontWheelRight.position;
	floorBack = backWheelLeft.position;
	// floorBack and floorFront hold the back-left and back-right wheels despite their names; the
	// cross products below rely on this order.
	floorFront = backWheelRight.position;

	// Layer 13 is the ground the wheels sit on; a wheel with no hit is lowered by one wheelRadius
	// instead.
	if (Physics.Raycast(floorLeft, -transform.up * 4, out hit, Mathf.Infinity, 1 << 13)) {
		floorLeft.y = hit.point.y;
	} else {
		floorLeft += offset;
	}

	if (Physics.Raycast(floorRight, -transform.up * 4, out hit, Mathf.Infinity, 1 << 13)) {
		floorRight.y = hit.point.y;
	} else {
		floorRight += offset;
	}

	if (Physics.Raycast(floorBack, -transform.up * 4, out hit, Mathf.Infinity, 1 << 13)) {
		floorBack.y = hit.point.y;
	} else {
		floorBack += offset;
	}

	if (Physics.Raycast(floorFront, -transform.up * 4, out hit, Mathf.Infinity, 1 << 13)) {
		floorFront.y = hit.point.y;
	} else {
		floorFront += offset;
	}

	Vector3 center = (floorLeft + floorRight + floorBack + floorFront) / 4;

	Vector3 cross1 = Vector3.Cross(floorLeft - floorRight, floorRight - floorFront);
	Vector3 cross2 = Vector3.Cross(floorFront - floorBack, floorBack - floorLeft);
	// The normal of the four wheel contacts is the average of two triangle normals, which covers
	// ground that does not lie flat.
	Vector3 cross = ((cross1 + cross2) / 2).normalized;

	Vector3 forward = ((floorLeft - floorBack + (floorRight - floorFront)) / 2).normalized;

	// Fall back to the ground normal if the wheels tilt us too far from it
	Vector3 normal;

	// Layer 3 gives a fallback ground normal to limit the tilt to 30 degrees.
	if (Physics.Raycast(transform.position + Vector3.up, -Vector3.up * 4, out hit, Mathf.Infinity, 1 << 3)) {
		normal = hit.normal;
	} else {
		normal = Vector3.up;
	}

	if (Vector3.Angle(cross, normal) > 30) {
		cross = normal;
	}

	// A fitted height more than 2 m away from the path start is treated as a bad hit, and the
	// path's height is used.
	if (agent.path.corners.Length > 0 && Mathf.Abs(agent.path.corners[0].y - center.y) > 2) {
		center.y = agent.path.corners[0].y;
	}

	// Update our position and rotation so we always fall to the ground
	v = transform.position;
	v.y = center.y;
	transform.position = v;
	transform.rotation = Quaternion.LookRotation(forward, cross);

	// Puts each wheel one radius above its contact point along the new up, moved by how far the
	// body sits from the contact center.
	offset = cross * wheelRadius + (transform.position - center);

	frontWheelLeft.position = floorLeft + offset;
	frontWheelRight.position = floorRight + offset;
	backWheelLeft.position = floorBack + offset;
	backWheelRight.position = floorFront + offset;

	// Fix the X positions so they never move
	v = frontWheelLeft.localPosition;
	v.x = -axleExtent;
	frontWheelLeft.localPosition = v;

	v = frontWheelRight.localPosition;
	v.x = axleExtent;
	frontWheelRight.localPosition = v;

	v = backWheelLeft.localPosition;
	v.x = -axleExtent;
	backWheelLeft.localPosition = v;

	v = backWheelRight.localPosition;
	v.x = axleExtent;
	backWheelRight.localPosition = v;

	float mult = 0.1f;
	float dampFactor = 0.9f;
	float dt = 0.75f;

	Vector3 suspensionNormalSource = suspensionNormal;
	Vector3 suspensionNormalVelocitySource = suspensionNormalVelocity;
	// A spring with fixed constants per frame pulls the suspension's up direction toward the
	// ground normal, lagging behind it for the wobble.
	suspensionNormalVelocitySource.x = (suspensionNormalVelocitySource.x + -mult * (suspensionNormalSource.x - cross.x) * dt) * (1 - (1 - dampFactor) * dt);
	suspensionNormalVelocitySource.y = (suspensionNormalVelocitySource.y + -mult * (suspensionNormalSource.y - cross.y) * dt) * (1 - (1 - dampFactor) * dt);
	suspensionNormalVelocitySource.z = (suspensionNormalVelocitySource.z + -mult * (suspensionNormalSource.z - cross.z) * dt) * (1 - (1 - dampFactor) * dt);
	suspensionNormalVelocity = suspensionNormalVelocitySource;
	suspensionNormal += suspensionNormalVelocity * dt;

	Vector3 suspensionNormalLocal = suspension.parent.InverseTransformDirection(suspensionNormal);

	// Update the suspension to move with the ground plane
	suspension.localEulerAngles = new Vector3(-suspensionNormalLocal.y * suspensionFactor, suspensionNormalLocal.x * suspensionFactor, 0);

	// Scaled by 1/0.03, so a local tilt of 0.03 reads as 1.
	suspensionPitch = suspensionNormalLocal.y / 0.03f;
	suspensionRoll = suspensionNormalLocal.x / 0.03f;
}

public void UpdateLights () {
	// Lights fade in or out over 0.2 s; the components are switched off only once fully dark.
	if (enableHeadlights && DistilleryStaging.main.darkness > 0.5F) {
		lights = Mathf.MoveTowards(lights, 1.0F, Time.deltaTime * 5.0F);
	} else {
		lights = Mathf.MoveTowards(lights, 0.0F, Time.deltaTime * 5.0F);
	}

	if (lights == 0 && headlights.enabled) {
		headlights.enabled = false;
		headlightsAmbient.enabled = false;
		headlightsGeom.renderer.enabled = false;
		headlightsGlow.renderer.enabled = false;
	}

	if (lights > 0 && !headlights.enabled) {
		headlights.enabled = true;
		headlightsAmbient.enabled = true;
		headlightsGeom.renderer.enabled = true;
		headlightsGlow.renderer.enabled = true;
	}

	headlights.range = Mathf.Lerp(8, 16, DistilleryStaging.main.darkness);
	headlightsAmbient.intensity = Mathf.Lerp(15, 30, DistilleryStaging.main.darkness);
	headlights.intensity = Mathf.Lerp(0, 1, lights);
	// This overwrites the darkness-based ambient intensity set two lines earlier.
	headlightsAmbient.intensity = Mathf.Lerp(0, 0.5f, lights);
	headlightsGeom.renderer.material.SetFloat("_Alpha", lights);
	headlightsGlow.renderer.material.SetFloat("_Albedo", lights);
}

// If the shuttle is stuck or moving really slow for a long time, reset its position and state
public void UpdateJamWorkaround () {
	// There's a jam if we're supposed to drive and not going anywhere
	if (drivable && agent.remainingDistance > 1 && Mathf.Abs(speed) < 0.1f) {
		jamWorkaroundTime += Time.deltaTime;
	} else {
		jamWorkaroundTime = 0;
	}

	if (jamWorkaroundTime > jamWorkaroundTimeout) {
		jamWorkaroundTime = 0;

		// Move to the closest waypoint and reset state
		DistilleryShuttleWaypoint bestWaypoint = DistilleryShuttleWaypoint.GetClosestWaypoint();

		// The shuttle warps to the nearest waypoint, then the event runs HardReset, which this
		// shuttle listens for.
		WarpTo(bestWaypoint.transform.position, bestWaypoint.transform.rotation);
		EventManager.TriggerEvent("shuttle-hard-reset");
	}
}

public Vector3 Deblind (Vector3 p) {
	// Testing for if we're in the blind spot
	Vector3 left = transform.position - transform.right * turnRadius;
	Vector3 right = transform.position + transform.right * turnRadius;

	// Pushing it out of the blind spot
	if (Vector3.Distance(left, p) < turnRadius) {
		// Puts the point 0.1 m outside the circle along the line from its center; when both
		// circles hold it, the right one is applied last.
		p = left + (p - left).normalized * (turnRadius + 0.1f);
	}

	if (Vector3.Distance(right, p) < turnRadius) {
		p = right + (p - right).normalized * (turnRadius + 0.1f);
	}

	return p;
}

// Basically the same as deblind, but only returns true/false on whether a point is in the blind spot instead of doing the pushing
public bool InBlindSpot (Vector3 p) {
	// Testing for if we're in the blind spot
	Vector3 left = transform.position - transform.right * turnRadius;
	Vector3 right = transform.position + transform.right * turnRadius;

	return Vector3.Distance(left, p) < turnRadius || Vector3.Distance(right, p) < turnRadius;
}

public Vector3 GetHeading () {
	// Try to use our spline if possible, but don't let it go off the rails if it swooshes around a corner too much
	Vector3 a = (targetPosition - transform.position).normalized;
	// The tangent is taken 1/cornerCount along the spline, so the more corners there are, the
	// closer to the shuttle it samples.
	Vector3 p = spline.Tangent(1f / agent.path.corners.Length);

	// When the spline bends more than 30 degrees away from the straight line to the target, the
	// straight line is used.
	if (Vector3.Angle(a, p) > 30) {
		return a;
	}

	return p;
}

public void Reset () {
	distanceToTarget = 0;

	// Puts the goal at the current position so that nothing drives until a new target is set.
	inputPosition = targetPosition = transform.position;
}

public void HardReset () {
	driveDirection = 1;
	speed = 0;
	steeringAngle = 0;
	travelDistance = 0;

	idling = true;
	distanceToTarget = 0;

	inputPosition = targetPosition = transform.position;

	bodyPitch = 0;
	bodyRoll = 0;

	suspensionPitch = 0;
	suspensionRoll = 0;
	suspensionNormal = transform.up;

	wheelRotation = 0;

	loadedPassengers = 0;
	totalPassengers = 0;

	drivable = false;
	forceReverse = false;

	clearanceLeft = clearanceRight = clearanceFront = clearanceBack = Mathf.Infinity;

	hardBreak = false;
	backingUpForTurn = false;

	hint = null;

	ignoreClearance = false;
	haveAllPassengers = false;

	lights = 0;
	enableHeadlights = true;

	backWheelLeft.localPosition = new Vector3(-axleExtent, wheelRadius, -wheelExtent);
	backWheelRight.localPosition = new Vector3(axleExtent, wheelRadius, -wheelExtent);

	backWheelLeftLastPos = backWheelLeft.position;
	backWheelRightLastPos = backWheelRight.position;

	// Reset navigation
	agent.enabled = true;
	agent.SetDestination(transform.position);
	agent.enabled = false;

	UpdateSurface();
	UpdateLights();
}

public void WarpTo (Vector3 position, Vector3 forward) {
	// The agent is off during the move so it cannot snap the shuttle back, then on again to plan
	// from the new spot.
	agent.enabled = false;
	transform.position = position;
	transform.forward = forward;
	agent.enabled = true;
}

public void WarpTo (Vector3 position, Quaternion rotation) {
	agent.enabled = false;
	transform.position = position;
	transform.rotation = rotation;
	agent.enabled = true;
}

public bool canTurnRight {
	get {
		// Needs more room than a turn diameter less the half width on that side.
		return clearanceRight > (turnRadius * 2) - axleExtent;
	}
}

public bool canTurnLeft {
	get {
		return clearanceLeft > (turnRadius * 2) - axleExtent;
	}
}

public float normalizedSpeed {
	get {
		return speed / maxSpeed;
	}
}
}
