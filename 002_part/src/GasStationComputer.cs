/*
 * Keeps the computer's actor and marker hint off until the breaker is reset, and lights the
 * station's computer glow while an action holds the computer.
 */
using UnityEngine;

public class GasStationComputer : MonoBehaviour {
	
	protected Actor actor;
	protected Transform markerHint;
	
	public void Start() {
		actor = GetComponent<Actor>();
		markerHint = transform.Find("/ActorComputerMarker");
		if (!GameStateManager.main.CheckCondition("reset-circuit-breaker")) {
			actor.enabled = false;
			markerHint.gameObject.SetActive(false);
		}
		EventManager.AddEventListener("reset-circuit-breaker", delegate() {
			actor.enabled = true;
			markerHint.gameObject.SetActive(true);
		});
	}
	
	public void OnActionLock() {
		GasStation.main.ComputerGlowOn();
	}
	
	public void OnActionRelease() {
		GasStation.main.ComputerGlowOff();
	}
	
}
