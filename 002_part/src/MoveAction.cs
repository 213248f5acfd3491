using UnityEngine;

public class MoveAction : ActorAction
{
	public static MoveAction pendingMoveAction;

	public Transform endpoint;
	public bool silent;

	/// <summary>
	/// Resets the static on each load so a stale action from a previous scene is not kept.
	/// </summary>
	public void Awake()
	{
		// Clear this out in case it didn't get cleared properly
		pendingMoveAction = null;
	}

	public void Start()
	{
		EventManager.AddEventListener("marker-dropped", OnMarkerDropped, false);
	}

	public void OnMarkerDropped()
	{
		// Dropping any marker unsuppresses this actor again.
		if (actor != null) {
			// This presumably is what we want, but can cause weirdness if the actions are chained:
			actor.suppress = false; 
		}
	}

	public override void OnActionReady()
	{
		Marker.main.Drop(endpoint.position, silent, true);

		pendingMoveAction = this;

		// Suppressed until a marker-dropped event clears it.
		actor.suppress = true;

		Release();
	}
}
