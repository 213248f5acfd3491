/*
 * Switches the museum between floors by activating one array of objects and deactivating the
 * other, driven by the "museum-enter-lower" and "museum-enter-upper" events. Start checks a game
 * state condition and raises one of those events. For the upper floor it also jumps the party
 * there through MuseumConsoleShortcuts, and raises the audio jump event one frame later.
 */
using UnityEngine;

public class Museum : MonoBehaviour
{
	public Transform[] lower;
	public Transform[] upper;
	
	public void Start()
	{
		// Listeners are added first so the events raised below in Start can reach this component's
		// handlers.
		EventManager.AddEventListener("museum-enter-lower", OnMuseumLower);
		EventManager.AddEventListener("museum-enter-upper", OnMuseumUpper);
		
		if(GameStateManager.main.CheckCondition("museum-floor=upper")) {
			
			EventManager.TriggerEvent("museum-enter-upper");
			MuseumConsoleShortcuts.main.JumpToUpper();
			
			// we can't call audio events in the same frame, so we'll have to wait a frame
			StartCoroutine(TimeUtils.DelayOneFrame(delegate() {
				EventManager.TriggerEvent("audio-jump-to-upper");
			}));
		} else {
			EventManager.TriggerEvent("museum-enter-lower");
		}
		
		
	}
	
	public void OnMuseumUpper()
	{
		// Both arrays are walked in full, lower first. A transform listed in both arrays ends up
		// active on the upper floor and inactive on the lower.
		foreach(Transform t in lower) {
			t.gameObject.SetActive(false);
		}
		
		foreach(Transform t in upper) {
			t.gameObject.SetActive(true);
		}
	}
	
	public void OnMuseumLower()
	{
		foreach(Transform t in lower) {
			t.gameObject.SetActive(true);
		}
		
		foreach(Transform t in upper) {
			t.gameObject.SetActive(false);
		}
	}
}
