/*
 * Runs the shuttle's mount and dismount cycle for the party. Mount and dismount events are passed
 * to every rider, and the riders report back through the passengers-mounted and
 * passengers-dismounted events. Those handlers swap whether Mount or Dismount is offered by
 * flipping their condition strings, lock or unlock the marker, and stop or restart the companions'
 * following. Update keeps the actor suppressed while the shuttle is drivable until it has idled
 * past actionDelay. It also runs a 15-second check after mounting that forces every rider aboard
 * if the shuttle is still not drivable.
 */
using UnityEngine;

public class DistilleryShuttleInteraction : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later instances leave it as it is.
	/// </summary>
	public static DistilleryShuttleInteraction main;
	public float actionDelay;
	public string enabledCondition = "distillery-saw-carts";
	public string disabledCondition = "nil";
	[HideInInspector]
	public float radius = 10f;
	public CharacterManager doolittle;
	public CharacterManager shannon;
	public CharacterManager conway;
	protected Actor actor;
	protected ActorAction mountAction;
	protected ActorAction dismountAction;
	protected float idleTimeout;
	protected SphereCollider sphereCollider;
	/// <summary>
	/// Armed by OnMountShuttle with a 15-second countdown. Dismount, HardReset or the check itself
	/// disarms it once the countdown expires.
	/// </summary>
	protected bool mountWorkaroundCheck;
	protected float mountWorkaroundTimeout;

	public void Awake() {
		if (!main) {
			main = this;
		}

		sphereCollider = GetComponent<SphereCollider>();
	}

	public void Start() {
		actor = GetComponent<Actor>();
		mountAction = actor.Find("Mount");
		dismountAction = actor.Find("Dismount");

		// The enabled condition goes on the action that should be offered and the disabled one on
		// the other; the handlers below swap these two pairs.
		mountAction.condition = enabledCondition;
		dismountAction.condition = disabledCondition;

		EventManager.AddEventListener("mount-shuttle", OnMountShuttle);
		EventManager.AddEventListener("dismount-shuttle", OnDismountShuttle);
		EventManager.AddEventListener("shuttle-driver-dismounted", OnDriverDismounted);
		EventManager.AddEventListener("shuttle-passengers-mounted", OnPassengersMounted);
		EventManager.AddEventListener("shuttle-passengers-dismounted", OnPassengersDismounted);
		EventManager.AddEventListener("shuttle-hard-reset", HardReset);
		EventManager.AddEventListener("pre-save", OnPreSave);
	}

	/// <summary>
	/// Companions stop following so the riders can walk to their seats. Reset runs before the loop
	/// that calls each rider's Mount, which counts that rider into the shuttle's totalPassengers.
	/// </summary>
	public void OnMountShuttle() {
		shannon.ClearFollow();
		conway.ClearFollow();

		actor.suppress = true;

		Marker.main.Lock();
		Marker.main.target = DistilleryShuttle.main.transform.position;

		DistilleryShuttle.main.Reset();
		foreach (DistilleryShuttleRider rider in FindObjectsOfType(typeof(DistilleryShuttleRider)) as DistilleryShuttleRider[]) {
			rider.Mount();
		}

		mountWorkaroundCheck = true;
		mountWorkaroundTimeout = 15f;
	}

	/// <summary>
	/// Disarming the check keeps a dismount begun within the 15 seconds from being followed by a
	/// forced remount.
	/// </summary>
	public void OnDismountShuttle() {
		DistilleryShuttle.main.drivable = false;
		actor.suppress = true;
		foreach (DistilleryShuttleRider rider in FindObjectsOfType(typeof(DistilleryShuttleRider)) as DistilleryShuttleRider[]) {
			rider.Dismount();
		}

		mountWorkaroundCheck = false;
		mountWorkaroundTimeout = 0f;
	}

	/// <summary>
	/// Runs when the last rider finishes mounting: Dismount is offered instead of Mount, and
	/// driving and the screen-space cursor go to the player.
	/// </summary>
	public void OnPassengersMounted() {
		idleTimeout = 0f;
		mountAction.condition = disabledCondition;
		dismountAction.condition = enabledCondition;
		actor.SetActions();

		DistilleryShuttle.main.drivable = true;

		Cursor.main.EnterScreenSpace();
	}

	/// <summary>
	/// Unlocks the marker and leaves screen space; the actions and companions are restored later,
	/// in OnPassengersDismounted.
	/// </summary>
	public void OnDriverDismounted() {
		Marker.main.Unlock(false);
		Cursor.main.ExitScreenSpace();
	}

	public void OnPassengersDismounted() {
		mountAction.condition = enabledCondition;
		dismountAction.condition = disabledCondition;
		actor.SetActions();

		actor.suppress = false;
		shannon.Follow(doolittle);
		conway.Follow(shannon);
	}

	public void Update() {
		sphereCollider.radius = radius;

		// Idle time accumulates only while the shuttle reports idling and drops to zero as soon as
		// it moves.
		if (DistilleryShuttle.main.idling) {
			idleTimeout += Time.deltaTime;
		} else {
			idleTimeout = 0f;
		}

		// While drivable, the actor stays suppressed until the shuttle has idled longer than
		// actionDelay. With actionDelay 1, it returns a little over a second after stopping.
		if (DistilleryShuttle.main.drivable) {
			if (idleTimeout > actionDelay) {
				actor.suppress = false;
			} else {
				actor.suppress = true;
			}
		}

		// If the countdown ends and the shuttle is still not drivable, the riders never all
		// finished mounting. They are snapped aboard through the workaround event, and the actions
		// are set as if mounting had completed.
		if (mountWorkaroundCheck) {
			mountWorkaroundTimeout = Mathf.MoveTowards(mountWorkaroundTimeout, 0f, Time.deltaTime);
			if (mountWorkaroundTimeout == 0f) {
				if (!DistilleryShuttle.main.drivable) {
					DistilleryShuttle.main.HardReset();
					// The loaded count is zeroed and the total set to the riders before the event, so
					// each rider that responds counts itself back in and the last one reports all
					// passengers mounted.
					DistilleryShuttle.main.totalPassengers = FindObjectsOfType(typeof(DistilleryShuttleRider)).Length;
					DistilleryShuttle.main.loadedPassengers = 0;
					EventManager.TriggerEvent("shuttle-workaround");

					idleTimeout = 0f;
					mountAction.condition = disabledCondition;
					dismountAction.condition = enabledCondition;
					actor.SetActions();
					actor.suppress = false;
					Actor.suppressAll = false;

					Marker.main.Unlock(true);
				}

				// Disarmed whether or not the forced mount ran, so the check fires at most once
				// per mount.
				mountWorkaroundCheck = false;
			}
		}
	}

	/// <summary>
	/// Returns to the dismounted default: the check is off, Mount is offered, suppression is lifted
	/// and the companions follow in a chain again.
	/// </summary>
	public void HardReset() {
		mountWorkaroundTimeout = 0f;
		mountWorkaroundCheck = false;
		idleTimeout = 0f;
		mountAction.condition = enabledCondition;
		dismountAction.condition = disabledCondition;
		actor.SetActions();
		actor.suppress = false;
		Actor.suppressAll = false;
		shannon.Follow(doolittle);
		conway.Follow(shannon);
		Marker.main.Unlock(true);
	}

	/// <summary>
	/// Stores the nearest shuttle waypoint and the shuttle's facing before each save.
	/// </summary>
	public void OnPreSave() {
		DistilleryShuttleWaypoint.SaveToGameVars();
	}
}
