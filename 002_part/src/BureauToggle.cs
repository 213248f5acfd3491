/*
 * While the player is inside this trigger the target object is hidden, and it reappears when the
 * player leaves.
 */
using UnityEngine;

public class BureauToggle : MonoBehaviour {

	public GameObject target;
	
	public void OnTriggerEnter (Collider other) {
		if ( other.tag == "Player" ) {
			target.SetActive(false);
		}
	}
	
	public void OnTriggerExit (Collider other) {
		if ( other.tag == "Player" ) {
			target.SetActive(true);
		}
	}
	
}
