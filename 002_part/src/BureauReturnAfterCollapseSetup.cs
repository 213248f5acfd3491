/*
 * When the storage collapse condition is set, Start hides the clerk Lula and suppresses her actor.
 */
using UnityEngine;

public class BureauReturnAfterCollapseSetup : MonoBehaviour {

	public GameObject clerkLula;
	public Actor actorLula;
	
	void Start () {
		if ( GameStateManager.main.CheckCondition("storage-conway-collapsed") ) {
			actorLula.suppress = true;
			clerkLula.SetActive(false);
		}
	}

}
