/*
 * Suppresses this object's Actor when the TV is switched off.
 */
using UnityEngine;

public class BureauTvGrotesque : MonoBehaviour {
	
	void Start () {
		EventManager.AddEventListener("tv-off", delegate {
			GetComponent<Actor>().suppress = true;
		});
	}
	
}
