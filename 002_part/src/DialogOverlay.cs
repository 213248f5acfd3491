/*
 * Adds a screen-space GUITrigger that covers the viewport and enables it only while a conversation
 * runs, by listening for the conversation start and end events.
 */
using UnityEngine;

public class DialogOverlay : MonoBehaviour
{
	protected GUITrigger guiTrigger;

	public void Start()
	{		
		guiTrigger = gameObject.AddComponent<GUITrigger>();
		guiTrigger.screenSpace = true;
		guiTrigger.extents = new Vector2(0.5f, 0.5f);
		guiTrigger.offset = new Vector2(0.5f, 0.5f);
		guiTrigger.enabled = false;

		// The move is along the object's own forward axis, because Translate defaults to local
		// space.
		gameObject.transform.Translate(Vector3.forward*10);

		EventManager.AddEventListener(
			"start-conversation",
			delegate { 
				guiTrigger.enabled = true;
			},
			false
		);
		
		EventManager.AddEventListener(
			"end-conversation",
			delegate { 
				guiTrigger.enabled = false;
			},
			false
		);
	}
}
