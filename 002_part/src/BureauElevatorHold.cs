/*
 * Hovering pauses the elevator's interactive boarding countdown, and leaving or releasing refills
 * all timeouts and resumes it.
 */
using UnityEngine;

public class BureauElevatorHold : MonoBehaviour {

	public void OnCursorEnter ()
	{
		BureauElevator.main.hold = true;
	}

	public void OnCursorExit ()
	{
		BureauElevator.main.ResetInteractiveTimeout();
		BureauElevator.main.hold = false;
	}

	public void OnCursorUp ()
	{
		BureauElevator.main.ResetInteractiveTimeout();
		BureauElevator.main.hold = false;
	}
}
