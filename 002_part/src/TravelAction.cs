/*
 * Drops the marker at this object when the action starts and releases when ready.
 */
using UnityEngine;

public class TravelAction : ActorAction
{
	public override void OnActionStart()
	{
		Marker.main.Drop(transform.position, true, true);
	}

	public override void OnActionReady()
	{
		Release();
	}
}
