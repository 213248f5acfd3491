/*
 * Keeps this object active only while left-gas-station+!met-carrington holds, and silences
 * Joseph's actor until meet-carrington fires. When met-carrington already holds it records
 * met-carrington-and-then-left-gas-station.
 */
using UnityEngine;

public class GasStationCarrington : MonoBehaviour {

	public bool debugShowCarrington;
	public Actor josephActor;
	
	private void Start() {
		// Debug flag sets both game variables so the check below passes.
		if (debugShowCarrington) {
			GameStateManager.main.SetGameVar("left-gas-station", "true", true);
			GameStateManager.main.SetGameVar("met-joseph", "true", true);
		}
	
		if (!GameStateManager.main.CheckCondition("left-gas-station+!met-carrington")) {
			gameObject.SetActive(false);
		} else {
			josephActor.suppress = true;
		}

		if (GameStateManager.main.CheckCondition("met-carrington")) {
			GameStateManager.main.SetGameVar("met-carrington-and-then-left-gas-station", "true", true);
		}

		EventManager.AddEventListener("meet-carrington", delegate() {
			josephActor.suppress = false;
		});
	}

}
