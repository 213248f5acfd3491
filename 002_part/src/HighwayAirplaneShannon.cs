/*
 * Shows this object only while the 'shannon-companion' condition holds, hiding it otherwise.
 */
using UnityEngine;

public class HighwayAirplaneShannon : MonoBehaviour {
	public void Start() {
		if(GameStateManager.main.CheckCondition("shannon-companion"))
			gameObject.SetActive(true);
		else
			gameObject.SetActive(false);
	}
}
