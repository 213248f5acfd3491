/*
 * Calls GasStation.BarracadeOff on grab-d20, and once picked-up-d20 holds it turns on the
 * Conditional navmesh layer for the player's agent while the player is inside the trigger, turning
 * it off again on exit.
 */
using UnityEngine;

public class GasStationBarracade : MonoBehaviour {

	protected GasStation gasStation;

	public void Start() {
		gasStation = transform.Find("/GasStation").GetComponent<GasStation>();
		EventManager.AddEventListener("grab-d20", delegate() {
			gasStation.BarracadeOff();
		});
	}

	public void OnTriggerEnter(Collider other) {
		if (other.tag == "Player" && GameStateManager.main.CheckCondition("picked-up-d20")) {
			NavMeshAgent agent = other.GetComponent<NavMeshAgent>();
			NavMeshUtils.EnableLayer(agent, NavMeshLayer.Conditional);
		}
	}

	public void OnTriggerExit(Collider other) {
		if (other.tag == "Player" && GameStateManager.main.CheckCondition("picked-up-d20")) {
			NavMeshAgent agent = other.GetComponent<NavMeshAgent>();
			NavMeshUtils.DisableLayer(agent, NavMeshLayer.Conditional);
		}
	}

}
