/*
 * Stops underworld reverb, announces the load, stores this object's name as the underworld
 * location and saves, then travels to the destination scene after a delay.
 */
using UnityEngine;

public class UnderworldLoadSceneAction : ActorAction {
	public string destinationSceneName;
	public bool showTitles = true;
	public bool incrementSceneNumber = true;
	public bool saveSceneName = true;

	public override void OnActionReady()
	{
		UnderworldSounds.main.KillReverb();

		EventManager.TriggerEvent("underworld-load-scene");

		GameStateManager.main.SetGameVar("underworld-location", gameObject.name, true);
		GameStateManager.main.Save();

		// The scene change runs from a coroutine built by TimeUtils.Delay with a delay argument of
		// 1.
		StartCoroutine(TimeUtils.Delay(delegate {
			SceneChangeManager.main.TravelToScene(destinationSceneName, incrementSceneNumber, showTitles, saveSceneName);
		}, 1));
	}
}
