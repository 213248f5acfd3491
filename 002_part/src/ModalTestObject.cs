/*
 * Toggles the linked modal's visibility each time OnCursorUpAsButton is received.
 */
using UnityEngine;

public class ModalTestObject : MonoBehaviour {

	public Modal modal;

	public void OnCursorUpAsButton()
	{
		modal.visible = !modal.visible;
	}
}
