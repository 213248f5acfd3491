/*
 * On the named event, if the condition passes, asks the sibling Actor to start the named action
 * even without the player present.
 */
using UnityEngine;


[RequireComponent(typeof(Actor))]
public class TriggerActorAction : MonoBehaviour {
	public string eventName;
	public string actionName;
	public string condition;

	private Actor actor;
	
	private void Start() {
		actor = GetComponent<Actor>();
		
		EventManager.AddEventListener(eventName, () => {
			if(GameStateManager.main.CheckCondition(condition, true)) {
				actor.Trigger(actionName);
			}
		}, false);
	}
}
