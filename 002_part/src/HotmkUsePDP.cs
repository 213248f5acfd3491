/*
 * On the use-pdp event, locks input, saves with the entry point set to "xanadu" and travels to
 * Xanadu five seconds later.
 */
using UnityEngine;

public class HotmkUsePdp : MonoBehaviour
{
	void Start()
	{
		EventManager.AddEventListener("use-pdp", () => {
			// disable input
			EventManager.TriggerEvent("disable-cursor");
			Actor.suppressAll = true;
			Marker.main.Lock();

			GameStateManager.main.SetGameVar("hotmk-entry-point", "xanadu");
			GameStateManager.main.Save();

			// travel to Xanadu
			StartCoroutine(TimeUtils.Delay(() => {
				SceneChangeManager.main.TravelToScene("Xanadu", true, true);
			}, 5f));
		});
	}
}
