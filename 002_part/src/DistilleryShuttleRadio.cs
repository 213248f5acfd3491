/*
 * Fades the named music in over four seconds once every passenger has mounted, and out over four
 * seconds as soon as dismounting starts.
 */
using UnityEngine;

public class DistilleryShuttleRadio : MonoBehaviour {
	private void Start() {
		EventManager.AddEventListener("shuttle-passengers-mounted", OnStartRadio);
		EventManager.AddEventListener("dismount-shuttle", OnStopRadio);
	}

	private void OnStartRadio() {
		AudioEventManager.main.FadeIn("somebody-loves-me", 4f);
	}

	private void OnStopRadio() {
		AudioEventManager.main.FadeOut("somebody-loves-me", 4f);
	}
}
