/*
 * Makes itself the elevation's hint while target stays inside this trigger, and clears it when the
 * target leaves, but only if it is still the current hint. OnTriggerStay sets haveTarget, and each
 * FixedUpdate acts on the flag and then resets it, so the trigger must report again every physics
 * step.
 */
using UnityEngine;

public class MuseumCameraElevationHint : MonoBehaviour
{
	public MuseumCameraElevation elevation;
	public Transform target;

	protected bool haveTarget;
	
	public void FixedUpdate()
	{
		if(haveTarget) {
			elevation.hint = this;
		} else {
			if(elevation.hint == this) {
				elevation.hint = null;
			}
		}
		
		haveTarget = false;
	}
	
	public void OnTriggerStay(Collider other)
	{
		if(other.transform == target) {
			haveTarget = true;
		}
	}
}
