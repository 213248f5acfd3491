/*
 * Passes an enabled julianBody renderer on to the next link when the MainCamera-tagged collider
 * leaves this trigger.
 */
using UnityEngine;

public class MuseumJulianCeiling : MonoBehaviour {
	public MuseumJulianCeiling next;
	public Renderer julianBody;
	
	public void OnTriggerExit(Collider other) {
		// The enabled check means only the link currently showing its body passes it on.
		if(other.tag == "MainCamera" && julianBody.enabled) {
			julianBody.enabled = false;
			next.julianBody.enabled = true;
		}
	}
}
