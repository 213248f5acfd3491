/*
 * Sends SceneChangeManager to the destination scene with the configured title, numbering and save
 * options.
 */
using UnityEngine;

public class TravelToSceneAction : ActorAction {
	public string destinationSceneName;
	public bool showTitles = true;
	public bool incrementSceneNumber = true;
	public bool saveSceneName = true;
	
	public override void OnActionReady()
	{
		SceneChangeManager.main.TravelToScene(destinationSceneName, incrementSceneNumber, showTitles, saveSceneName);
	}
}
