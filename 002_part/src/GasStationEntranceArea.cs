/*
 * Turns the GasStation entrance glow on when a player-tagged collider enters this trigger and off
 * when it leaves.
 */
using UnityEngine;

public class GasStationEntranceArea : MonoBehaviour {

	public GasStationEntranceArea() {
	}
	
	public void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			GasStation.main.EntranceGlowOn();
		}
	}
	
	public void OnTriggerExit(Collider other) {
		if (other.tag == "Player") {
			GasStation.main.EntranceGlowOff();
		}
	}
	
}
