/*
 * Hovering tints the icon and switches the cursor to screen space, and clicking asks the watchdog
 * to reset the elevator.
 */
using UnityEngine;

public class BureauEmergencyIcon : MonoBehaviour {

	public void OnCursorEnter ()
	{
		renderer.material.SetColor("_Color", new Color(0f, 1f, 0.53f, 1f));
		Cursor.main.EnterScreenSpace();
	}

	public void OnCursorExit ()
	{
		renderer.material.SetColor("_Color", new Color(1f, 1f, 1f));
		Cursor.main.ExitScreenSpace();
	}

	public void OnCursorUp ()
	{
		BureauElevatorFix.main.ApplyFix();
	}
}
