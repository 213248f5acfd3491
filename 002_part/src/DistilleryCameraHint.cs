/*
 * Marks a trigger volume that makes itself the camera rig's hint while the player stays inside it.
 * OnTriggerStay raises a flag during the physics step, and the next FixedUpdate publishes the hint
 * and then clears the flag.
 */
using UnityEngine;

public class DistilleryCameraHint : MonoBehaviour {

	public bool usePivot;
	public float pivotOffset;

	public bool useHeight;
	public float heightOffset;

	protected bool havePlayer;

	public void FixedUpdate () {
		if ( havePlayer ) {
			DistilleryCameraRig.main.hint = this;
		} else if ( DistilleryCameraRig.main.hint == this ) {
			DistilleryCameraRig.main.hint = null;
		}
		havePlayer = false;
	}

	public void OnTriggerStay (Collider other) {
		if ( other.tag == "Player" ) {
			havePlayer = true;
		}
	}

}
