/*
 * Announces the overworld scene load, saves game state, then asks SceneChangeManager to travel to
 * the destination scene with the configured options.
 */
using UnityEngine;

public class OverworldLoadSceneAction : ActorAction {
	public string destinationSceneName;
	public bool showTitles = true;
	public bool incrementSceneNumber = true;
	public bool saveSceneName = true;

	public override void OnActionReady()
	{
		EventManager.TriggerEvent("overworld-load-scene");

		GameStateManager.main.Save();

		SceneChangeManager.main.TravelToScene(destinationSceneName, incrementSceneNumber, showTitles, saveSceneName);
	}
}
