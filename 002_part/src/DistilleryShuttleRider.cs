/*
 * Moves one character onto and off the shuttle through a state machine run in LateUpdate, after
 * animation, so the code can place the transform itself. Mount and Dismount give each rider a
 * staggered delay and adjust the shuttle's shared totalPassengers and loadedPassengers counters.
 * The rider then walks to its attachment, blends into the seat over two seconds, rides with
 * steering poses weighted from the shuttle's tilt, and climbs off over one second. The last rider
 * to finish mounting fires shuttle-passengers-mounted, and the last to walk clear fires
 * shuttle-passengers-dismounted. The workaround and hard-reset events force the riding or walking
 * state directly.
 */
using UnityEngine;

public abstract class DistilleryShuttleRider : MonoBehaviour {
	/// <summary>
	/// The seat transform on the shuttle: riders are pinned to it while riding, and they enter and
	/// leave from it.
	/// </summary>
	public Transform attachment;
	[HideInInspector]
	public DistilleryShuttleState state;
	[HideInInspector]
	public NavMeshAgent agent;
	[HideInInspector]
	public CharacterManager manager;
	protected CharacterPointOfInterest poi;
	protected CharacterShadow shadow;
	protected AnimationState mount;
	protected AnimationState dismount;
	protected AnimationState steerForward;
	protected AnimationState steerBackward;
	protected AnimationState steerLeft;
	protected AnimationState steerRight;
	/// <summary>
	/// Progress from 0 to 1 of the current mount or dismount blend. mountPosition and mountRotation
	/// hold the starting pose when mounting, and the landing point and facing when dismounting.
	/// </summary>
	protected float mountTime;
	protected Vector3 mountPosition;
	protected Quaternion mountRotation;
	protected Quaternion dismountRotation;
	/// <summary>
	/// Countdown in seconds for the pending and walk-away states.
	/// </summary>
	protected float actionTimeout;

	public virtual void Start() {
		state = DistilleryShuttleState.Walk;

		manager = GetComponent<CharacterManager>();
		agent = GetComponent<NavMeshAgent>();
		poi = GetComponent<CharacterPointOfInterest>();
		shadow = GetComponentInChildren<CharacterShadow>();

		SetupAnimation();

		EventManager.AddEventListener("shuttle-workaround", OnWorkaround);
		EventManager.AddEventListener("shuttle-hard-reset", HardReset);
	}

	/// <summary>
	/// Fetches and reconfigures the cached states on every enable, as well as in Start.
	/// </summary>
	public virtual void OnEnable() {
		SetupAnimation();
	}

	public virtual void SetupAnimation() {
		mount = animation["ShuttleMount"];
		dismount = animation["ShuttleDismount"];
		steerForward = animation["ShuttleSteerForward"];
		steerBackward = animation["ShuttleSteerBackward"];
		steerLeft = animation["ShuttleSteerLeft"];
		steerRight = animation["ShuttleSteerRight"];

		// Mount and dismount sit on layer 51, above the steering poses on layer 50. They are
		// driven by hand through normalizedTime, hence speed 0.
		mount.layer = 51;
		dismount.layer = 51;
		mount.enabled = false;
		dismount.enabled = false;
		mount.speed = 0f;
		dismount.speed = 0f;
		mount.weight = 0f;
		dismount.weight = 0f;

		// The steering states also have speed 0, because LateUpdateRiding sets their time from the
		// wheel rotation and their weights from the shuttle's tilt.
		steerForward.layer = 50;
		steerBackward.layer = 50;
		steerLeft.layer = 50;
		steerRight.layer = 50;
		animation.SyncLayer(50);
		steerForward.enabled = false;
		steerBackward.enabled = false;
		steerLeft.enabled = false;
		steerRight.enabled = false;
		steerForward.speed = 0f;
		steerBackward.speed = 0f;
		steerLeft.speed = 0f;
		steerRight.speed = 0f;
		steerForward.weight = 0.25f;
		steerBackward.weight = 0.25f;
		steerLeft.weight = 0.25f;
		steerRight.weight = 0.25f;
	}

	public virtual void Mount() {
		// The total before this rider adds itself becomes its delay, so riders start one second
		// apart. With three riders, the first waits 0 s, the second 1 s and the third 2 s.
		actionTimeout = DistilleryShuttle.main.totalPassengers;
		state = DistilleryShuttleState.MountPending;
		DistilleryShuttle.main.totalPassengers ++;
	}

	public virtual void Dismount() {
		// The delay grows as riders leave. With 3 total and 3 loaded, the first waits 0 s and
		// loaded drops to 2; the second waits 0.5 s and the third 1 s. totalPassengers is counted
		// down later, in LateUpdateWalkApproaching.
		actionTimeout = (DistilleryShuttle.main.totalPassengers - DistilleryShuttle.main.loadedPassengers) / 2f;
		state = DistilleryShuttleState.DismountPending;
		DistilleryShuttle.main.loadedPassengers --;
	}

	public virtual void LateUpdate() {
		// MountApproaching has no case, so nothing runs per frame while the character walks to its
		// seat.
		switch (state) {
		case DistilleryShuttleState.WalkApproaching:
			LateUpdateWalkApproaching();
			break;
		case DistilleryShuttleState.Walk:
			LateUpdateWalk();
			break;
		case DistilleryShuttleState.MountPending:
			LateUpdateMountPending();
			break;
		case DistilleryShuttleState.Mount:
			LateUpdateMount();
			break;
		case DistilleryShuttleState.Riding:
			LateUpdateRiding();
			break;
		case DistilleryShuttleState.DismountPending:
			LateUpdateDismountPending();
			break;
		case DistilleryShuttleState.Dismount:
			LateUpdateDismount();
			break;
		}
	}

	/// <summary>
	/// Runs for one second after climbing off. The rider then drops out of totalPassengers, and
	/// whichever rider brings it to zero fires the dismounted event.
	/// </summary>
	public virtual void LateUpdateWalkApproaching() {
		actionTimeout = Mathf.MoveTowards(actionTimeout, 0f, Time.deltaTime);
		// MoveTowards lands exactly on its target, so this equality test is reached.
		if (actionTimeout == 0f) {
			state = DistilleryShuttleState.Walk;
			DistilleryShuttle.main.totalPassengers --;
			if (DistilleryShuttle.main.totalPassengers == 0) {
				EventManager.TriggerEvent("shuttle-passengers-dismounted");
			}
		}
	}

	public virtual void LateUpdateWalk() {

	}

	public virtual void LateUpdateMountPending() {
		actionTimeout = Mathf.MoveTowards(actionTimeout, 0f, Time.deltaTime);
		if (actionTimeout == 0f) {
			state = DistilleryShuttleState.MountApproaching;
			// The callback runs on arrival. The nav agent is switched off so the transform can be
			// driven directly, the point of interest follows the shuttle, and the shadow fades
			// out.
			manager.MoveTo(attachment, () => {
				agent.enabled = false;
				poi.baseTransform = DistilleryShuttle.main.transform;
				shadow.FadeOut();

				state = DistilleryShuttleState.Mount;
				mount.enabled = true;
				mountTime = 0f;
				mountPosition = transform.position;
				mountRotation = transform.rotation;

				OnStartedMount();
			});
		}
	}

	public virtual void LateUpdateMount() {
		// Halving deltaTime makes the mount last two seconds. Position and rotation move linearly
		// from where the character stopped to the seat, while the eased value drives the clip and
		// its weight.
		mountTime = Mathf.MoveTowards(mountTime, 1f, Time.deltaTime / 2f);
		float i = Lerp.EaseIn(0f, 1f, mountTime, 0f, 1f);
		mount.normalizedTime = i;
		mount.weight = Lerp.Linear(0f, 1f, i, 0f, 0.1f);
		mount.weight *= Lerp.Linear(1f, 0f, i, 0.9f, 0.1f);
		transform.position = Vector3.Lerp(mountPosition, attachment.position, mountTime);
		transform.rotation = Quaternion.Lerp(mountRotation, attachment.rotation, mountTime);
		// From halfway on, the steering poses run beneath the mount clip's higher layer.
		if (mountTime > 0.5f) {
			steerForward.enabled = true;
			steerBackward.enabled = true;
			steerLeft.enabled = true;
			steerRight.enabled = true;
		}

		if (mountTime == 1f) {
			mount.enabled = false;
			state = DistilleryShuttleState.Riding;
			DistilleryShuttle.main.loadedPassengers ++;
			OnMount();
			// Riders finish in stagger order, so the last to arrive makes loaded equal total and
			// fires the mounted event once.
			if (DistilleryShuttle.main.loadedPassengers == DistilleryShuttle.main.totalPassengers) {
				EventManager.TriggerEvent("shuttle-passengers-mounted");
			}
		}
	}

	public virtual void LateUpdateDismountPending() {
		actionTimeout = Mathf.MoveTowards(actionTimeout, 0f, Time.deltaTime);
		if (actionTimeout == 0f) {
			Vector3 dismountTarget;
			NavMeshHit samplePoint;
			// The landing point is the nearest navmesh position within 5 units of the seat on any
			// area, or the seat itself if none is found. It is kept in mountPosition for
			// LateUpdateDismount.
			if (NavMesh.SamplePosition(attachment.position, out samplePoint, 5f, -1)) {
				dismountTarget = samplePoint.position;
			} else {
				dismountTarget = attachment.position;
			}
			mountPosition = dismountTarget;
			// mountRotation becomes the flattened facing opposite the seat's forward.
			// dismountRotation faces the same way but keeps the character's current up.
			Vector3 xz = -attachment.forward;
			xz.y = 0f;
			xz.Normalize();
			dismountRotation = Quaternion.LookRotation(-attachment.forward, transform.up);
			mountRotation = Quaternion.LookRotation(xz, Vector3.up);
			mountTime = 0f;
			dismount.normalizedTime = 0f;
			dismount.weight = 1f;
			dismount.enabled = true;
			shadow.FadeIn();
			state = DistilleryShuttleState.Dismount;
			// Snapping to the seat and sampling the animation now puts the first dismount pose in
			// place within this same frame.
			transform.position = attachment.position;
			transform.rotation = mountRotation;
			animation.Sample();

			OnStartedDismount();
		}
	}

	public virtual void LateUpdateDismount() {
		// The dismount runs for one second at full deltaTime.
		mountTime = Mathf.MoveTowards(mountTime, 1f, Time.deltaTime);
		dismount.normalizedTime = mountTime;
		dismount.weight = Lerp.Linear(1f, 0f, mountTime, 0.9f, 0.1f);
		transform.position = Vector3.Lerp(attachment.position, mountPosition, mountTime);
		transform.rotation = Quaternion.Lerp(dismountRotation, mountRotation, mountTime);
		if (mountTime > 0.5f) {
			steerForward.enabled = false;
			steerBackward.enabled = false;
			steerLeft.enabled = false;
			steerRight.enabled = false;
		}

		if (mountTime == 1f) {
			dismount.enabled = false;
			poi.baseTransform = null;
			agent.enabled = true;
			// Sends the character one unit further out from the shuttle's centre. It then waits a
			// second in WalkApproaching before counting itself out.
			agent.SetDestination(transform.position + (transform.position - DistilleryShuttle.main.transform.position).normalized);
			OnDismount();
			state = DistilleryShuttleState.WalkApproaching;
			actionTimeout = 1f;
		}
	}

	public virtual void LateUpdateRiding() {
		// Pinned to the seat every frame while riding.
		transform.position = attachment.position;
		transform.rotation = attachment.rotation;

		// Pitch and roll are mixed from body and suspension tilt, with body roll doubled, and each
		// is clamped to -1..1.
		float pitch = Mathf.Clamp(DistilleryShuttle.main.bodyPitch + DistilleryShuttle.main.suspensionPitch / 2f, -1f, 1f);
		float roll = Mathf.Clamp(DistilleryShuttle.main.bodyRoll * 2f + DistilleryShuttle.main.suspensionRoll / 2f, -1f, 1f);
		// One full wheel turn of 360 degrees plays one full steering cycle.
		float wheelTime = DistilleryShuttle.main.wheelRotation / 360f;

		float pitchAmt = Mathf.Abs(pitch);
		float rollAmt = Mathf.Abs(roll);
		// The four weights always add up to 1: pitchSteerWeight splits the total between the
		// forward/backward pair and the left/right pair, and fb and lr split within each pair. For
		// pitch 0.5 and roll 0: pitchSteerWeight is 0.75 and fb is 0.75, giving forward 0.1875,
		// backward 0.5625, and left and right 0.125 each.
		float pitchSteerWeight = (pitchAmt - rollAmt) * 0.5f + 0.5f;
		float fb = pitch * 0.5f + 0.5f;
		float lr = roll * 0.5f + 0.5f;
		steerForward.weight = (1f - fb) * pitchSteerWeight;
		steerBackward.weight = fb * pitchSteerWeight;
		steerLeft.weight = (1f - lr) * (1f - pitchSteerWeight);
		steerRight.weight = lr * (1f - pitchSteerWeight);
		steerForward.normalizedTime = wheelTime;
		steerBackward.normalizedTime = wheelTime;
		steerLeft.normalizedTime = wheelTime;
		steerRight.normalizedTime = wheelTime;
	}

	/// <summary>
	/// Fired by the interaction's 15-second check after it has zeroed loadedPassengers and set
	/// totalPassengers to the rider count. Whatever stage it had reached, the rider is snapped into
	/// the seat in the riding state and counts itself as loaded.
	/// </summary>
	public virtual void OnWorkaround() {
		actionTimeout = Mathf.Infinity;
		transform.position = attachment.position;
		transform.rotation = attachment.rotation;

		steerForward.enabled = true;
		steerBackward.enabled = true;
		steerLeft.enabled = true;
		steerRight.enabled = true;
		shadow.FadeOut();

		agent.enabled = false;
		mount.enabled = false;
		state = DistilleryShuttleState.Riding;
		DistilleryShuttle.main.loadedPassengers ++;
		OnMount();
		if (DistilleryShuttle.main.loadedPassengers == DistilleryShuttle.main.totalPassengers) {
			EventManager.TriggerEvent("shuttle-passengers-mounted");
		}
	}

	/// <summary>
	/// Empty hooks for subclasses, called when a mount or dismount starts and when it finishes.
	/// </summary>
	public virtual void OnMount() {

	}

	public virtual void OnDismount() {

	}

	public virtual void OnStartedMount() {

	}

	public virtual void OnStartedDismount() {

	}

	/// <summary>
	/// Puts the character back on foot beside the seat: the animation is reset and the shadow
	/// shown. It is placed one unit out from the seat, away from the shuttle's centre, facing away
	/// from the seat's forward. The agent is off while the transform moves and is switched on again
	/// at the new spot.
	/// </summary>
	public virtual void HardReset() {
		manager.Reset();
		state = DistilleryShuttleState.Walk;
		actionTimeout = Mathf.Infinity;
		mountTime = 0f;
		SetupAnimation();
		mount.time = 0f;
		dismount.time = 0f;
		shadow.FadeIn();
		agent.enabled = false;
		Vector3 xz = -attachment.forward;
		xz.y = 0f;
		xz.Normalize();
		transform.forward = xz;
		transform.position = attachment.position + (attachment.position - DistilleryShuttle.main.transform.position).normalized;
		agent.enabled = true;
	}
}
