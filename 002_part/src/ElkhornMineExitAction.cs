/*
 * Starts the move to ElkhornValleyOutro and releases the actor in the same call.
 */
using UnityEngine;

public class ElkhornMineExitAction : ActorAction {

    public override void OnActionReady()
    {
		SceneChangeManager.main.TravelToScene("ElkhornValleyOutro", false, false, true);
        Release();
    }

}
