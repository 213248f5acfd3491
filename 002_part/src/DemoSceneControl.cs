/*
 * Triggers disable-save one frame after start. On end-demo it suppresses all actors, disables the
 * pause menu, hides the cursor and quits 3 seconds later.
 */
using UnityEngine;

public class DemoSceneControl : MonoBehaviour
{
	private void Start ()
	{
		StartCoroutine(TimeUtils.DelayOneFrame(delegate () {
			EventManager.TriggerEvent("disable-save");
		}));
		
		EventManager.AddEventListener("end-demo", delegate () {
			Actor.suppressAll = true;
			PauseMenu.main.enabled = false;
			InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
			
			// Wait 3s, then quit the game
			StartCoroutine(TimeUtils.Delay(delegate () {
				SceneChangeManager.main.Quit();
			}, 3));
		}, false);
	}
}
