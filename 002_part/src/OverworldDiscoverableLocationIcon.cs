/*
 * Shows an overworld location icon once it has been discovered, polling both conditions every two
 * seconds and also marking it when the player enters its trigger. An empty condition string counts
 * as met, and nothing sets discovered back to false.
 */
using UnityEngine;
using System.Collections;

public class OverworldDiscoverableLocationIcon : MonoBehaviour { 
	public string discoverableCondition = string.Empty;
	public string discoveredCondition = string.Empty;
	public Actor triggeredActor;

	private bool discovered = false;
	
	private IEnumerator Start () {
		while(true) {
			if(discoverableCondition == string.Empty || GameStateManager.main.CheckCondition(discoverableCondition)) {
				if(discoveredCondition == string.Empty || GameStateManager.main.CheckCondition(discoveredCondition)) {
					discovered = true;
				}
			}
			
			ShowOrHide();
			
			yield return new WaitForSeconds(2f);
		}
	}

	private void OnTriggerEnter(Collider other) {
		if(other.tag == "Player" && !discovered) {
			if(discoverableCondition == string.Empty || GameStateManager.main.CheckCondition(discoverableCondition)) {
				discovered = true;
				
				GameStateManager.main.SetGameVar(discoveredCondition, "true", true);
				
				ShowOrHide();
			}
		}
		
		triggeredActor.SetDirty();
	}

	private void ShowOrHide() {
		renderer.enabled = discovered;

		// Iterating a Transform visits only direct children, so deeper descendants keep their
		// renderer state.
		foreach(Transform child in transform) {
			child.gameObject.renderer.enabled = discovered;
		}
	}
}
