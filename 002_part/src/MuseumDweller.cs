/*
 * Makes a dweller character greet the player. When a collider tagged Player enters the trigger,
 * the dweller stops, looks at that player's focus and walks to greetPosition. On exit a 10 s
 * countdown starts; when it ends, the dweller returns to waitPosition and clears its mobility and
 * look. Optional events activate or deactivate the whole object.
 */
using UnityEngine;

public class MuseumDweller : MonoBehaviour
{
	public CharacterManager dweller;
	
	public Transform waitPosition;
	public Transform greetPosition;
	
	public string enableEvent;
	public string disableEvent;
	
	protected CharacterManager target;
	
	protected bool clearFollowTriggered;
	protected float clearFollowTimeout;
	
	public void Start()
	{
		// An empty event name registers no listener.
		if(enableEvent.Length > 0) {
			EventManager.AddEventListener(enableEvent, ActivateDweller);
		}
		
		if(disableEvent.Length > 0) {
			EventManager.AddEventListener(disableEvent, DeactivateDweller);
		}
	}
	
	public void Update()
	{
		if(clearFollowTriggered) {
			clearFollowTimeout = Mathf.MoveTowards(clearFollowTimeout, 0.0f, Time.deltaTime);
			
			// Reached once per exit; clearing the flag first stops MoveTo from being issued again
			// on later frames.
			if(clearFollowTimeout == 0.0f) {
				clearFollowTriggered = false;
				
				dweller.MoveTo(waitPosition, delegate() 
				{
					dweller.ClearMobility();
					dweller.ClearLook();
				});
			}
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player") {
			Follow(other.GetComponent<CharacterManager>());
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player") {
			ClearFollow();
		}
	}
	
	public void Follow(CharacterManager t)
	{
		dweller.ClearLook();
		dweller.ClearMobility();
		dweller.ClearMove();
		target = t;
		dweller.LookAt(target.focus);
		dweller.SetMobility(0.0f);
		
		dweller.MoveTo(greetPosition, null);
	
		// Cancels any pending return, so a player who steps out and back within 10 s keeps the
		// dweller at the greeting spot.
		clearFollowTriggered = false;
	}
	
	public void ClearFollow()
	{
		clearFollowTimeout = 10.0f;
		clearFollowTriggered = true;
	}
	
	public void ActivateDweller()
	{
		gameObject.SetActive(true);
	}
	
	public void DeactivateDweller()
	{
		gameObject.SetActive(false);
	}
}
