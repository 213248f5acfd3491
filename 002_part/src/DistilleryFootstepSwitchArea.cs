/*
 * Switches footstep sounds as Shannon and Conway cross this trigger area. FixedUpdate clears the
 * presence flags each physics step, and OnTriggerStay sets them again while a character is inside.
 * Update compares them with the previous frame to swap Shannon's footsteps between gravel and
 * tile, and to raise Conway's matching events once per change.
 */
using UnityEngine;

public class DistilleryFootstepSwitchArea : MonoBehaviour {
	public CharacterFootsteps shannonFootsteps;
	
	bool haveConway = false;
	bool hadConwayPreviousFrame = false;
	
	bool haveShannon = false;
	bool hadShannonPreviousFrame = false;

	void OnTriggerStay (Collider other) {
		if(other.gameObject.name == "Conway") {
			haveConway = true;
		}
		
		if(other.gameObject.name == "Shannon") {
			haveShannon = true;
		}
	}
	
	void Update() {
		if(haveShannon && hadShannonPreviousFrame == false) {
			shannonFootsteps.SetFootstepCollectionByName("gravel");
		} else if(haveShannon == false && hadShannonPreviousFrame == true) {
			shannonFootsteps.SetFootstepCollectionByName("tile");
		}
		
		if(haveConway && hadConwayPreviousFrame == false) {
			EventManager.TriggerEvent("conway-to-gravel");
		} else if(haveConway == false && hadConwayPreviousFrame == true) {
			EventManager.TriggerEvent("conway-to-tile");
		}
		
		hadShannonPreviousFrame = haveShannon;
		hadConwayPreviousFrame = haveConway;
	}
	
	void FixedUpdate() {
		haveShannon = haveConway = false;
	}
}
