/*
 * Moves a tram along one of three rails blended from animation states. pivot in [-1, 1] sets the
 * state weights and the rig's yaw, and a normalized position in [-1, 1] becomes each state's
 * normalizedTime in [0, 1] plus a per-rail bias. Each LateUpdate runs pivot, position, wheel and
 * camera updates in that order. UpdatePosition accelerates toward a target set by SetTarget and
 * braks early when the remaining distance is short. The warp methods jump to a rail end, zero the
 * velocity, write which rail is active to game vars and fire a warp event. The static main holds
 * the first instance to start.
 */
using UnityEngine;

public class ElkhornMineTram : MonoBehaviour {
	public static ElkhornMineTram main;

	/// <summary>
	/// Offset added to the normalizedTime of each rail's animation state.
	/// </summary>
	public float railBiasAB;
	public float railBiasCD;
	public float railBiasEF;
	
	public float railLengthAB = 1.0f;
	public float railLengthCD = 1.0f;
	public float railLengthEF = 1.0f;
	
	/// <summary>
	/// Allowed span for the target's position along each rail, in tram local units; the warp
	/// methods also use its ends as rail endpoints.
	/// </summary>
	public Vector2 railRangeAB = Vector2.zero;
	public Vector2 railRangeCD = Vector2.zero;
	public Vector2 railRangeEF = Vector2.zero;
	
	/// <summary>
	/// maxSpeed bounds: x applies when the target is at the horizontal centre of the screen, y when
	/// it is at either edge.
	/// </summary>
	public Vector2 maxSpeedRange = Vector2.one;
	
	public float minSpeed = 0.05f;
	public float acceleration = 0.1f;
	public float stoppingDistance = 1.0f;
	
	public float rotationFactor = 1.0f;
	
	public float cameraHeight = 1.0f;
	public float cameraDistance = 20.0f;
	public Transform cameraTransform;

	[HideInInspector]
	public float pivot;
	[HideInInspector]
	public Vector3 target;
	[HideInInspector]
	public float normalizedPosition;
	[HideInInspector]
	public float velocity;
	[HideInInspector]
	public float idealVelocity;
	[HideInInspector]
	public float maxSpeed = 1.0f;
	[HideInInspector]
	public float powerDrain;
	
	protected Transform tram;
	protected Transform spokesLeft;
	protected Transform spokesRight;
	
	protected AnimationState railAB;
	protected AnimationState railCD;
	protected AnimationState railEF;
	
	public Vector3 position {
		get { return tram.position; }
	}
	public Vector3 forward {
		// The tram's direction of travel is its local -Z axis.
		get { return -tram.forward; }
	}
	public float distanceToTarget {
		get { return Vector3.Distance(tram.position, target); }
	}
	public float railLength {
		// Example: weights 0.5 for AB and 0.5 for CD with lengths 10 and 20 give a blended length
		// of 15.
		get { return railLengthAB * railAB.weight + railLengthCD * railCD.weight + railLengthEF * railEF.weight; }
	}
	public Vector2 railRange {
		get { return railRangeAB * railAB.weight + railRangeCD * railCD.weight + railRangeEF * railEF.weight; }
	}
	
	public void Start() {
		if (!main) {
			main = this;
		}

		tram = transform.Find("Tram");
		spokesLeft = transform.Find("AxleLeft/SpokesLeft");
		spokesRight = transform.Find("AxleRight/SpokesRight");
		
		railAB = animation["ElkhornMineTramRailAB"];
		railCD = animation["ElkhornMineTramRailCD"];
		railEF = animation["ElkhornMineTramRailEF"];
		
		// Speed 0 stops the clips from playing on their own; positions are set only through
		// normalizedTime, and enabled lets every state contribute by weight.
		railAB.speed = 0.0f;
		railCD.speed = 0.0f;
		railEF.speed = 0.0f;
		railAB.enabled = true;
		railCD.enabled = true;
		railEF.enabled = true;
		
		railAB.weight = Mathf.Clamp01(1 - Mathf.Abs(pivot));
		railCD.weight = Mathf.Clamp01(pivot);
		railEF.weight = Mathf.Clamp01(-pivot);
		
		// Starts at the rail's centre and makes the target the current position, so the tram stays
		// still until a target is set.
		SetNormalizedPosition(0);
		ClearTarget();
		
		// Locking actors also stops the tram chasing its target.
		EventManager.AddEventListener("actor-lock", () => {
			ClearTarget();
		});
	}
	
	public void LateUpdate() {
		CascadeLateUpdate();
	}
	
	/// <summary>
	/// Pivot weights must be set before the position step, because railLength and railRange read
	/// them; wheels and camera then read this frame's pose.
	/// </summary>
	public void CascadeLateUpdate() {
		UpdatePivot();
		UpdatePosition();
		UpdateWheels();
		UpdateCamera();
	}
	
	public void UpdatePivot() {
		railAB.weight = Mathf.Clamp01(1 - Mathf.Abs(pivot));
		railCD.weight = Mathf.Clamp01(-pivot);
		railEF.weight = Mathf.Clamp01(pivot);
		
		Vector3 euler = transform.localEulerAngles;
		// One unit of pivot turns the rig by 60 degrees, so pivot -1 gives -60.
		euler.y = pivot * 60;
		transform.localEulerAngles = euler;
	}
	
	public void UpdatePosition() {
		Vector3 position = tram.position;
		target.y = position.y;
		
		Vector2 railRange = this.railRange;
		
		float desiredVelocity;
		float desiredAcceleration = acceleration;

		// Converts the target into tram space; its -z is the signed distance ahead along the
		// direction of travel.
		Vector3 a = tram.InverseTransformPoint(target);
		float @as = -a.z;
			
		Vector3 b = tram.localPosition;
		// bs is the tram's current offset along the rail, so s is the target's along-rail
		// coordinate. It is clamped to railRange and turned back into a distance; e.g. bs = 2, as
		// = 5 and range (-4, 4) give s = 7, clamped to 4, so as = 2.
		float bs = -b.x;
		
		float s = (@as + bs);
		
		if (s < railRange.x) {
			s = railRange.x;
		}
		if (s > railRange.y) {
			s = railRange.y;
		}
		
		@as = s - bs;
		
		// idealVelocity is this clamped signed distance; the riding character reads it to choose a
		// lean direction.
		desiredVelocity = idealVelocity = @as;
		
		// max speed is a function of where we are aiming, a lerp between two curves
		maxSpeed = Mathf.MoveTowards(
			maxSpeed,
			Lerp.Linear(
				maxSpeedRange.x,
				maxSpeedRange.y,
				Mathf.Abs(Camera.main.WorldToViewportPoint(target).x * 2 - 1),
				0.5f,
				0.5f
			),
			Time.deltaTime * 0.5f
		);
		
		// Close to the target and almost stationary: snap to a stop and make the current position
		// the target.
		if (Mathf.Abs(desiredVelocity) < minSpeed && Mathf.Abs(velocity) < minSpeed) {
			velocity = 0;
			ClearTarget();
		} else {
			// = {-1, 1}
			float sign = desiredVelocity < 0 ? -1 : 1;
			
			// fake velocity
			float fakeVelocity = sign * Mathf.Abs(velocity);
			
			// signed accel
			float fakeAcceleration = sign * desiredAcceleration;
			
			// This loop only runs when speed exceeds stoppingDistance. Each pass removes one step
			// of speed from a simulated speed and subtracts the simulated speed from the remaining
			// distance, ending when the distance changes sign or after seven passes. Example:
			// velocity 3, acceleration 0.1, distance 5: 5 - 2.9 = 2.1, then 2.1 - 2.8 = -0.7, so
			// the loop breaks.
			int maxIterations = 0;

            while (Mathf.Abs(fakeVelocity) > this.stoppingDistance) {
			    fakeVelocity -= fakeAcceleration;
			
			    float stepSign0 = desiredVelocity < 0 ? -1 : 1;
			    desiredVelocity -= fakeVelocity;
			    float stepSign1 = desiredVelocity < 0 ? -1 : 1;
            
                // has a wheel crossed the target?
                if (stepSign0 * stepSign1 < 0) {
                    // the current wheel has passed the target
                    break;
                }
                if (maxIterations++ > 5) {
                    break;
                }
            }
			
			// signed distance to target
			float d = desiredVelocity;
			
			// distance to current speed
			d -= velocity;
			
			// remove the influence of distance
			d = d < 0 ? -1 : 1;
			
			// apply acceleration
			d *= desiredAcceleration;
			
			// Only the sign of (remaining distance - velocity) is kept, so velocity changes by
			// exactly acceleration per second. In the example above, -0.7 - 3 is negative and the
			// tram brakes.
			velocity += (d * Time.deltaTime);
			
			if (velocity > maxSpeed) {
				velocity = maxSpeed;
			}
			if (velocity < -maxSpeed) {
				velocity = -maxSpeed;
			}
		}
		
		SetNormalizedPosition(normalizedPosition + ((velocity * Time.deltaTime) / railLength));
	}
	
	public void UpdateWheels() {
		Vector3 euler = spokesLeft.localEulerAngles;
		// Spin is proportional to distance travelled; the right wheel is offset by 30 degrees from
		// the left.
		euler.x = -normalizedPosition * railLength * rotationFactor;
		spokesLeft.localEulerAngles = euler;
		
		euler = spokesRight.localEulerAngles;
		euler.x = -normalizedPosition * railLength * rotationFactor + 30.0f;
		spokesRight.localEulerAngles = euler;
	}
	
	/// <summary>
	/// Places the camera level with the tram on the rig's local X, cameraHeight above it and
	/// cameraDistance along the rig's +Z, facing back along the rig's -Z.
	/// </summary>
	public void UpdateCamera() {
		Vector3 cameraOffset = Vector3.zero;
		cameraOffset.x = tram.localPosition.x;
		cameraOffset.y = tram.localPosition.y + cameraHeight;
		cameraOffset.z = cameraDistance;
		cameraTransform.position = transform.TransformPoint(cameraOffset);
		cameraTransform.forward = transform.TransformDirection(-Vector3.forward);
	}
	
	public void SetTarget(Vector3 p) {
		// Keeps the tram's viewport depth, so a point picked on screen maps to the world point at
		// the tram's distance from the camera; y is then flattened to the tram's height.
		Vector3 t0 = Camera.main.WorldToViewportPoint(tram.position);
		Vector3 t = Camera.main.WorldToViewportPoint(p);
		t.z = t0.z;
		t = Camera.main.ViewportToWorldPoint(t);
		t.y = tram.position.y;
		target = t;
	}
	
	public void SetNormalizedPosition(float position) {
		normalizedPosition = position;
		// Maps [-1, 1] to [0, 1]: 0 becomes 0.5, the middle of each clip, and -1 becomes 0, both
		// before bias.
		position = position * 0.5f + 0.5f;
		railAB.normalizedTime = position + railBiasAB;
		railCD.normalizedTime = position + railBiasCD;
		railEF.normalizedTime = position + railBiasEF;
	}
	
	public void SetAbsolutePosition(float position) {
		// Example: railLength 10 and position 5 give normalized position 1, the end of the rail.
		SetNormalizedPosition((position) / railLength * 2);
	}
	
	public void ClearTarget() {
		// The rail weights are reapplied and the animation sampled at once, so tram.position
		// already shows the new pose when it becomes the target.
		UpdatePivot();
		animation.Sample();
		target = tram.position;
	}
	
	public void WarpToCenter() {
		SetNormalizedPosition(0);
		ClearTarget();
	}
	
	public void WarpToA() {
		// Pivot 0 selects the AB rail; the C and D warps use -1 and the E and F warps use 1,
		// matching UpdatePivot.
		pivot = 0.0f;
		SetAbsolutePosition(railRangeAB.x);
		velocity = idealVelocity = 0;
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ab", "true", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-cd", "false", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ef", "false", true);
		ClearTarget();
		EventManager.TriggerEvent("elkhorn-mine-tram-warp");
	}
	
	public void WarpToB() {
		pivot = 0.0f;
		SetAbsolutePosition(railRangeAB.y);
		velocity = idealVelocity = 0;
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ab", "true", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-cd", "false", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ef", "false", true);
		ClearTarget();
		EventManager.TriggerEvent("elkhorn-mine-tram-warp");
	}
	
	public void WarpToC() {
		pivot = -1.0f;
		SetAbsolutePosition(railRangeCD.x);
		velocity = idealVelocity = 0;
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ab", "false", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-cd", "true", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ef", "false", true);
		ClearTarget();
		EventManager.TriggerEvent("elkhorn-mine-tram-warp");
	}
	
	public void WarpToD() {
		pivot = -1.0f;
		SetAbsolutePosition(railRangeCD.y);
		velocity = idealVelocity = 0;
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ab", "false", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-cd", "true", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ef", "false", true);
		ClearTarget();
		EventManager.TriggerEvent("elkhorn-mine-tram-warp");
	}
	
	public void WarpToE() {
		pivot = 1.0f;
		SetAbsolutePosition(railRangeEF.x);
		velocity = idealVelocity = 0;
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ab", "false", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-cd", "false", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ef", "true", true);
		ClearTarget();
		EventManager.TriggerEvent("elkhorn-mine-tram-warp");
	}
	
	public void WarpToF() {
		pivot = 1.0f;
		SetAbsolutePosition(railRangeEF.y);
		velocity = idealVelocity = 0;
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ab", "false", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-cd", "false", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-rail-ef", "true", true);
		ClearTarget();
		EventManager.TriggerEvent("elkhorn-mine-tram-warp");
	}
}
