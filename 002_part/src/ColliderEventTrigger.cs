/*
 * Turns per-physics-step trigger contact into enter and exit events. OnTriggerStay raises
 * haveTarget, and FixedUpdate compares it with the last step, fires an event on a change, then
 * clears it for the next step.
 */
using UnityEngine;

// Fires events when something enters and exits
public class ColliderEventTrigger : MonoBehaviour {
	public string otherTag = "Player";
	
	public string enterEvent;
	public string exitEvent;
	
	private bool haveTarget = false;
	private bool hadTargetLastFrame = false;

	private void OnTriggerStay(Collider other) {
		// An empty otherTag matches any collider.
		if(otherTag == string.Empty || other.gameObject.tag == otherTag) {
			haveTarget = true;
		}
	}
	
	private void FixedUpdate() {
		if(haveTarget && !hadTargetLastFrame) {
			hadTargetLastFrame = true;
			EventManager.TriggerEvent(enterEvent);
		} else if(hadTargetLastFrame && !haveTarget) {
			hadTargetLastFrame = false;
			EventManager.TriggerEvent(exitEvent);	
		}	
		
		haveTarget = false;
	}
}
