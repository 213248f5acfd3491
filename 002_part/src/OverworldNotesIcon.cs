/*
 * On hover the notes icon turns green and the cursor enters screen space; on exit the icon turns
 * white again, and a click opens the notes in the pause menu.
 */
using UnityEngine;

public class OverworldNotesIcon : MonoBehaviour { 
	
	public void OnCursorEnter() {
		renderer.material.SetColor("_Color", new Color(0f, 1f, 0.53f, 1f));
		
		Cursor.main.EnterScreenSpace();
	}
	
	public void OnCursorExit() {
		renderer.material.SetColor("_Color", new Color(1f, 1f, 1f));
		
		Cursor.main.ExitScreenSpace();
	}
	
	public void OnCursorUpAsButton() {
		PauseMenu.main.ShowNotes();
	}
}
