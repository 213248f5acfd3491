/*
 * Fires eventName when ready, drops its action from the actor's modal if triggerOnce is set, then
 * releases.
 */
using UnityEngine;

public class EventAction : ActorAction
{
	public string eventName;
	public bool triggerOnce;
	
	public override void OnActionReady()
	{
		EventManager.TriggerEvent(eventName);

		if (triggerOnce)
		{
			actor.modal.RemoveAction(action);
		}

		Release();
	}
}
