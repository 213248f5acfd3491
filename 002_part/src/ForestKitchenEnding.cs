/*
 * Ends the act once both "hypnotize-complete" and "doctor-complete" have fired, in either order.
 * It then records the act-two-finished game variable, saves, and loads the end screen.
 */
using UnityEngine;

public class ForestKitchenEnding : MonoBehaviour 
{
	private bool hypnotizeComplete;
	private bool doctorComplete;

	private bool doingEnding;
	
	private void Start()
	{
		EventManager.TriggerEvent("disable-save");

		EventManager.AddEventListener("hypnotize-complete", () => {
			hypnotizeComplete = true;
		});

		EventManager.AddEventListener("doctor-complete", () => {
			doctorComplete = true;
		});
	}

	private void Update()
	{
		if (!doingEnding && hypnotizeComplete && doctorComplete)
		{
			GameStateManager.main.SetGameVar("act-two-finished", "true", true);
			GameStateManager.main.Save();

			// doingEnding stops this block from running again on later frames while the end screen
			// loads.
			doingEnding = true;
			SceneChangeManager.main.LoadEndScreen();
		}
	}
}
