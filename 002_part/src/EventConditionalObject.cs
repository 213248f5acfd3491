using UnityEngine;

/// <summary>
/// Shows or hides the object on events. With an Actor, the interaction is toggled half a second
/// apart from the object itself.
/// </summary>
public class EventConditionalObject : MonoBehaviour {
	public string enableEvent;
	public string disableEvent;
	public bool onByDefault = true;
	
	protected Actor actor = null;
	
	//Useful for disabling/reenabling objects around events
	
	public void Awake() {
		actor = GetComponent<Actor>();
	}
	
	public void Start() {
		EventManager.AddEventListener(enableEvent, OnEnableEvent, false);
		EventManager.AddEventListener(disableEvent, OnDisableEvent, false);
		
		if(!onByDefault) {
			OnDisableEvent();
		}
	}
	
	public void OnEnableEvent() {
		if(actor != null) {
			StopAllCoroutines();
			gameObject.SetActive(true);
			StartCoroutine(TimeUtils.Delay(() => {
				// Permit the action to be set active only after the object has been fully reanimated
				if(gameObject.activeSelf) {
					actor.suppress = false;
				}
			}, 0.5f));
		} else {
			gameObject.SetActive(true);
		}
	}
	
	public void OnDisableEvent() {
		if(actor != null) {
			actor.suppress = true;
			StartCoroutine(TimeUtils.Delay(() => {
				// Suppress the action for half a second before disappearing the object, so nothing happens
				// while it's animating out
				if(actor.suppress) {
					gameObject.SetActive(false);
				}
				
			}, 0.5f));
		} else {
			gameObject.SetActive(false);
		}
	}
}
