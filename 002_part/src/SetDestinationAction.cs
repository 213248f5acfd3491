using UnityEngine;

public class SetDestinationAction : ActorAction
{
	public Transform destination;
	public float unlockTimeout;
	
	public override void OnActionReady()
	{
		// Marker.main is used here before the null check below, so that check never protects this
		// call.
		Marker.main.Drop(destination.position, true, true);

		if (unlockTimeout > 0)
		{
			if (Marker.main != null) {
				Marker.main.Unlock(false);
			}

			// Release waits for unlockTimeout seconds after unlocking the marker.
			StartCoroutine(TimeUtils.Delay(Release, unlockTimeout));
		}
		else
			Release();
	}
}
