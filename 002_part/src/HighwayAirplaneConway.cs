/*
 * Activates either the limping or the plain Conway object, depending on the 'conway-limp'
 * condition.
 */
using UnityEngine;

public class HighwayAirplaneConway : MonoBehaviour {
	public Transform conway;
	public Transform conwayWithLimp;
	
	public void Start() {
		if(GameStateManager.main.CheckCondition("conway-limp")) {
			conwayWithLimp.gameObject.SetActive(true);
		} else {
			conway.gameObject.SetActive(true);
		}
	}
}
