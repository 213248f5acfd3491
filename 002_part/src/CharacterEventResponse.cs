using UnityEngine;

// Represents a character what to do when an event occurs.

[System.Serializable]
public class CharacterEventResponse {

	// The event to listen to.
	public string eventName;
	
	// What to do when the event occurs.
	public CharacterEventResponseType type;
	
	// Optional.
	// The target of the response (e.g. if look at event, it is a character to look at;
	// if move to event, its the destination; etc.)
	public GameObject target;
	
	// The listener the response is attached to.
	protected CharacterEventListener listener;
	
	// The listener's manager.
	protected CharacterManager manager;
	
	// Set up event listener.
	public void Bind (CharacterEventListener l) {
	
		// Every response must be bound before its event fires, since Dispatch uses manager and
		// listener without null checks.
		listener = l;
		manager = listener.GetComponent<CharacterManager>();
		
		// The handler is registered once per Bind and never removed here, so binding twice would
		// dispatch twice.
		EventManager.AddEventListener(eventName, OnEventTriggered);
		
	}
	
	public void OnEventTriggered () {
	
		// Ignore events when disabled.
		if (!manager.gameObject.activeInHierarchy || !listener.enabled) return;
		
		Dispatch();
		
	}
	
	/// <summary>
	/// A type not listed in the switch does nothing.
	/// </summary>
	public void Dispatch () {
	
		switch (type) {
		case CharacterEventResponseType.MoveTo:
			DispatchMoveTo();
			break;
		case CharacterEventResponseType.LookAt:
			DispatchLookAt();
			break;
		case CharacterEventResponseType.Follow:
			DispatchFollow();
			break;
		case CharacterEventResponseType.WalkOnly:
			DispatchWalkOnly();
			break;
		case CharacterEventResponseType.ClearMove:
			DispatchClearMove();
			break;
		case CharacterEventResponseType.ClearLook:
			DispatchClearLook();
			break;
		case CharacterEventResponseType.ClearFollow:
			DispatchClearFollow();
			break;
		case CharacterEventResponseType.ClearWalkOnly:
			DispatchClearWalkOnly();
			break;
		}
		
	}
	
	public void DispatchMoveTo () {
	
		// Needs a target; a null target throws here, as in the other target-based responses.
		manager.MoveTo(target.GetComponent<Transform>(), null);
	
	}
	
	public void DispatchLookAt () {
	
		Transform t;
		// When the target is a character, look at its focus transform rather than its root, so the
		// gaze lands on the point the character exposes for looking.
		CharacterManager c = target.GetComponent<CharacterManager>();
		
		if (c != null) {
			t = c.focus;
		} else {
			t = target.GetComponent<Transform>();
		}
		
		manager.LookAt(t);
	
	}
	
	public void DispatchFollow () {
	
		manager.Follow(target.GetComponent<CharacterManager>());
	
	}
	
	public void DispatchWalkOnly () {
	
		// Mobility 0 is what this type uses for walk-only; ClearWalkOnly restores it through
		// ClearMobility.
		manager.SetMobility(0f);
	
	}
	
	public void DispatchClearMove () {
		
		manager.ClearMove();
	
	}
	
	public void DispatchClearLook () {
	
		manager.ClearLook();
	
	}
	
	public void DispatchClearFollow () {
	
		manager.ClearFollow();
	
	}
	
	public void DispatchClearWalkOnly () {
	
		manager.ClearMobility();
	
	}
	
}
