/*
 * Announces leaving the area, optionally sets a flag variable to "true", records the underworld
 * location and loads the underworld.
 */
using UnityEngine;

public class SwitchToUnderworldAction : ActorAction
{
	public string currentUnderworldLocationName;
	public string leavingAreaFlagName = string.Empty;
	
	public override void OnActionReady()
	{
		EventManager.TriggerEvent("leaving-area");

		// An empty flag name skips setting the flag.
		if (leavingAreaFlagName != string.Empty)
		{
			GameStateManager.main.SetGameVar(leavingAreaFlagName, "true", true);
		}

		GameStateManager.main.SetGameVar("underworld-location", currentUnderworldLocationName, true);

		SceneChangeManager.main.LoadUnderworld();
	}
}
