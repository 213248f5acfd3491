/*
 * On ready, records the lightswitch as used, plays the farm's lightswitch clip at speed 0.2, and
 * removes this action and disables its collider so it cannot be used again. It then releases the
 * action and starts the conversation at the given position.
 */
using UnityEngine;

public class MarquezFarmLightswitch : ActorAction
{
	public TextAsset conversationFile;
	public Transform conversationPosition;
	
	public override void OnActionReady ()
	{
		GameStateManager.main.SetGameVar("marquez-farm-lightswitch", "true", true);
		MarquezFarm.main.animation["MarquezFarmLightswitch"].speed = 0.2f;
		actor.modal.RemoveAction(action);
		collider.enabled = false;
		Release();
		DialogManager.LoadAndStartConversation(conversationFile, conversationPosition.position, 0, false, false);
		Cursor.main.EnterScreenSpace();
	}
}
