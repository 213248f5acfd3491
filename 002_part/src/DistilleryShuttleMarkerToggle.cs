/*
 * Swaps two sets of marker triggers while the player is inside this trigger volume. On entry the
 * enabled set is switched on and the disabled set off, and on exit the reverse; Start applies the
 * outside state.
 */
using UnityEngine;

public class DistilleryShuttleMarkerToggle : MonoBehaviour {
	public MarkerTrigger[] enabledTriggers;
	public MarkerTrigger[] disabledTriggers;
	protected bool havePlayer;
	protected bool lastHavePlayer;

	public void Start() {
		foreach (MarkerTrigger trigger in enabledTriggers) {
			trigger.gameObject.SetActive(false);
		}

		foreach (MarkerTrigger trigger in disabledTriggers) {
			trigger.gameObject.SetActive(true);
		}
	}

	public void OnTriggerStay(Collider other) {
		if (other.tag == "Player") {
			havePlayer = true;
		}
	}

	public void FixedUpdate() {
		// Cleared each physics step before the trigger callbacks run, so havePlayer stays true
		// only while OnTriggerStay keeps reporting the player.
		havePlayer = false;
	}

	public void LateUpdate() {
		// Comparing against lastHavePlayer means the triggers are touched only on the frame the
		// player enters or leaves.
		if (havePlayer && !lastHavePlayer) {
			foreach (MarkerTrigger trigger in enabledTriggers) {
				trigger.gameObject.SetActive(true);
			}

			foreach (MarkerTrigger trigger in disabledTriggers) {
				trigger.gameObject.SetActive(false);
			}
		}

		if (!havePlayer && lastHavePlayer) {
			foreach (MarkerTrigger trigger in enabledTriggers) {
				trigger.gameObject.SetActive(false);
			}

			foreach (MarkerTrigger trigger in disabledTriggers) {
				trigger.gameObject.SetActive(true);
			}
		}

		lastHavePlayer = havePlayer;
	}
}
