/*
 * Freezes every companion at scene start by setting its mobility to 0, then on events either frees
 * active companions to follow Conway or stops them and sends them to ActorJosephStand.
 */
using UnityEngine;

public class GasStationCompanions : MonoBehaviour {

	public void Start() {
		EventManager.AddEventListener("companions-wait-with-joseph", delegate() {
			CompanionsWaitWithJoseph();
		});
		EventManager.AddEventListener("companions-follow-conway", delegate() {
			CompanionsFollowConway();
		});
		
		foreach (CharacterCompanion companion in FindObjectsOfType(typeof(CharacterCompanion))) {
			companion.manager.SetMobility(0);
		}
	}
	
	public void CompanionsFollowConway() {
		foreach (CharacterCompanion companion in FindObjectsOfType(typeof(CharacterCompanion))) {
			if (companion.gameObject.activeInHierarchy) {
				companion.manager.ClearMove();
				companion.enabled = true;
			}
		}
	}
	
	public void CompanionsWaitWithJoseph() {
		// Inactive companions are skipped; the companion script is disabled before the move so it
		// cannot steer them elsewhere.
		foreach (CharacterCompanion companion in FindObjectsOfType(typeof(CharacterCompanion))) {
			if (companion.gameObject.activeInHierarchy) {
				companion.enabled = false;
				companion.manager.ClearMove();
				companion.manager.MoveTo(Places.t["ActorJosephStand"]);
			}
		}
	}

}
