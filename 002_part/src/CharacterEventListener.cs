using UnityEngine;

// Attached to a character, defines what it should do when certain events happen.

public class CharacterEventListener : MonoBehaviour {

	// The list of event responses.
	public CharacterEventResponse[] responses;
	
	// Set up all the event responses.
	public void Start () {
	
		// Binding waits for Start so each CharacterManager exists on the object; a null responses
		// array throws here.
		foreach (CharacterEventResponse r in responses) {
			r.Bind(this);
		}
		
	}

}
