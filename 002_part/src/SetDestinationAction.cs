using UnityEngine;

public class SetDestinationAction : ActorAction
{
	public Transform destination;
	public float unlockTimeout;
	
	public override void OnActionReady()
	{
		// Marker.main may be absent in some scenes, so it is checked before each use.
		if (Marker.main != null) {
			Marker.main.Drop(destination.position, true, true);
		}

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
