/*
 * Announces leaving the area, optionally sets a flag variable to "true", records the overworld
 * location and loads the overworld.
 */
using UnityEngine;

public class SwitchToOverworldAction : ActorAction
{
	public string currentOverworldLocationName;
	public string leavingAreaFlagName = string.Empty;
	
	public override void OnActionReady()
	{
		EventManager.TriggerEvent("leaving-area");

		// An empty flag name skips setting the flag.
		if (leavingAreaFlagName != string.Empty)
		{
			GameStateManager.main.SetGameVar(leavingAreaFlagName, "true", true);
		}

		GameStateManager.main.SetGameVar("overworld-location", currentOverworldLocationName, true);

		SceneChangeManager.main.LoadOverworld();
	}
}
