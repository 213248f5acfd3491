/*
 * On the warp event a coroutine sets the entry point, waits a frame, locks input and cursor, then
 * travels to Distillery five seconds later.
 */
using UnityEngine;
using System.Collections;

public class HotmkWarpToDistillery : MonoBehaviour
{
	void Start()
	{
		EventManager.AddEventListener("warp-to-distillery", () => {
			StartCoroutine(WarpToDistillery());
		});
	}

	IEnumerator WarpToDistillery()
	{
		GameStateManager.main.SetGameVar("hotmk-entry-point", "donald");		
		yield return null;

		Actor.suppressAll = true;
		Marker.main.Lock();
		EventManager.TriggerEvent("disable-cursor");

		yield return new WaitForSeconds(5f);

		SceneChangeManager.main.TravelToScene("Distillery", true, true);
	}
}
