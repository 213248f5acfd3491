/*
 * Lets the cursor place the flight target. Pressing hides the marker and moves the target to the
 * cursor, and dragging keeps it there. Releasing leaves screen space and shows the marker at the
 * final spot.
 */
using UnityEngine;

public class JulianFlightTestTrigger : MonoBehaviour
{
	public Transform target;
	public JulianFlightTestMarker marker;

	protected bool cursorActive;
	protected float cursorTimeout;

	public void OnCursorDrag()
	{
		this.target.position = Cursor.main.position;
	}
	public void OnCursorDown()
	{
		this.cursorActive = true;
		this.cursorTimeout = 0.5f;
		this.marker.hidden = true;

		this.target.position = Cursor.main.position;
	}
	public void OnCursorUp()
	{
		this.cursorActive = false;
		Cursor.main.ExitScreenSpace();
		this.marker.hidden = false;
		this.marker.transform.position = this.target.position = Cursor.main.position;
	}
	public void Update()
	{
		// If the press is held for half a second while the cursor is not in screen space, the
		// cursor is switched into screen space.
		if (this.cursorActive && !Cursor.main.screenSpace)
		{
			this.cursorTimeout = Mathf.MoveTowards(this.cursorTimeout, 0, Time.deltaTime);
			if (this.cursorTimeout == 0) Cursor.main.EnterScreenSpace();
		}
	}
}
