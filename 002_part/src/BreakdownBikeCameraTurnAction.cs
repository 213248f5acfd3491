using UnityEngine;

/// <summary>
/// Looks at the bike from one of its sides: cuts to the bike camera and turns it there (front, back,
/// Junebug's side or Johnny's side).
/// </summary>
public class BreakdownBikeCameraTurnAction : ActorAction
{
	public string side;

	public override void OnActionReady()
	{
		if (!Breakdown.main.bikeCamera.enabled)
		{
			Breakdown.main.SetBikeCamera();
		}

		switch (side)
		{
			case "front":
				BreakdownBikeCameraOrigin.main.Front();
				break;
			case "back":
				BreakdownBikeCameraOrigin.main.Back();
				break;
			case "junebug":
				BreakdownBikeCameraOrigin.main.JunebugSide();
				break;
			case "johnny":
				BreakdownBikeCameraOrigin.main.JohnnySide();
				break;
			default:
				BreakdownBikeCameraOrigin.main.QuarterTurn();
				break;
		}

		Release();
	}
}
