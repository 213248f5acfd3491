/*
 * Hides the gamer characters and shows the empty table once the d20 is taken. This happens live
 * through the "grab-d20" event, or at Start if the game state already records the pickup.
 */
using UnityEngine;

public class GasStationGamers : MonoBehaviour {

	public GasStationGamers() {
	}
	
	void Start() {
		
		EventManager.AddEventListener("grab-d20", ()=>{
			DisableGamers();
		});
		
		if (GameStateManager.main.CheckCondition("picked-up-d20")) {
			DisableGamers();
		}
		
	}
	
	void DisableGamers() {
		// Primitive children only lose their renderers; their objects stay active.
		foreach (Primitive primitive in GetComponentsInChildren<Primitive>()) {
			primitive.renderer.enabled = false;
		}
		transform.Find("BedquiltBen").gameObject.SetActive(false);
		transform.Find("BedquiltBob").gameObject.SetActive(false);
		transform.Find("BedquiltEmily").gameObject.SetActive(false);
		transform.Find("GasStationGamers/GamerTable").gameObject.SetActive(true);
		transform.Find("GasStationGamers/GamerTableLines").gameObject.SetActive(true);
	}

}
