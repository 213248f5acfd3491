using UnityEngine;

/// <summary>
/// Turns navigation mesh layers on and off for one agent by setting or clearing the layer's bit in
/// its walkableMask; the other layers keep their state.
/// </summary>
public static class NavMeshUtils
{
	public static void EnableLayer(NavMeshAgent agent, NavMeshLayer layer)
	{
		agent.walkableMask |= (int)layer;
	}

	public static void DisableLayer(this NavMeshAgent agent, NavMeshLayer layer)
	{
		agent.walkableMask &= ~(int)layer;
	}
}
