using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// TestHauntMouse.cs
/// Test script for the Cursor "Haunt" function
/// Place this onto any GameObject, type in the name of another Actor, then click Play.
/// After a few seconds, the cursor will Haunt to that Actor's icon. (See debug log)
/// </summary>
public class TestHauntMouse : MonoBehaviour
{
	/// <summary>
	/// Only icons[0] of this Actor is used; its modal must have at least one icon carrying a
	/// GUILine.
	/// </summary>
	public Actor targetActor;
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(2.0f);
		
		Debug.Log("starting haunting");
		
		// Determine the destination for the cursor, including the individual icon offset
		Vector3	offset = (Vector3) targetActor.modal.icons[0].gameObject.GetComponent<GUILine>().screenOffset;
		// Viewport coordinates from the main camera with the icon's screenOffset added on.
		Vector3 target = Camera.main.WorldToViewportPoint(targetActor.modal.icons[0].gameObject.transform.position) + offset;
		Debug.Log("moving to " + target);

		// Start the Haunt Mouse.  The callback function will "click on" the Actor's icon when the Haunt movement is complete.
		Cursor.main.HauntMouse(target, 0.01f, new Action(() => {
			StartCoroutine(ClickOnAction());
		}));
	}
	
	IEnumerator ClickOnAction()
	{
		yield return new WaitForSeconds(0.5f);
		InputManager.main.ClickMouse();
		// Clears haunted after the click so the cursor answers to input again.
		Cursor.main.haunted = false;
	}
}
