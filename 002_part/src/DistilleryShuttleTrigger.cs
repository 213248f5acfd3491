/*
 * Turns cursor input over this object into shuttle driving. Hovering sets the static haveCursor
 * flag, which every instance shares and which is cleared each physics step. Dragging while the
 * flag is set and the shuttle is drivable clears waypoints and retargets the shuttle to the
 * cursor. Holding the cursor down half a second enters screen space. Release leaves screen space
 * if this object entered it, and shows the manual marker toward the shuttle's destination.
 */
using UnityEngine;

public class DistilleryShuttleTrigger : MonoBehaviour {
	public static bool haveCursor;
	protected bool cursorActive;
	protected float cursorTimeout;
	protected bool enteredScreenSpace;

	public void OnCursorOver() {
		if (enabled) {
			haveCursor = true;
		}
	}

	public void OnCursorDrag() {
		if (enabled) {
			if (haveCursor && DistilleryShuttle.main.drivable) {
				DistilleryWaypoint.Clear();
				DistilleryShuttle.main.SetTarget(Cursor.main.position);
			}
		}
	}

	public void OnCursorDown() {
		if (enabled) {
			cursorActive = true;
			cursorTimeout = 0.5f;
		}
	}

	public void OnCursorUp() {
		if (enabled) {
			cursorActive = false;

			if (enteredScreenSpace) {
				Cursor.main.ExitScreenSpace();
				enteredScreenSpace = false;
			}

			if (DistilleryShuttle.main.drivable) {
				Marker.main.DisplayManual(DistilleryShuttle.main.transform.position, DistilleryShuttle.main.agent.destination);
			}
		}
	}

	public void Update() {
		// Counts down only while screen space is off, so a hold that starts in screen space never
		// sets enteredScreenSpace.
		if (cursorActive && !Cursor.main.screenSpace) {
			cursorTimeout = Mathf.MoveTowards(cursorTimeout, 0f, Time.deltaTime);
			if (cursorTimeout == 0f) {
				Cursor.main.EnterScreenSpace();
				enteredScreenSpace = true;
			}
		}
	}

	public void FixedUpdate() {
		haveCursor = false;
	}
}
