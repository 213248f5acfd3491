/*
 * A clickable switch for the tram light. Hovering tints it green and moves the cursor into screen
 * space; releasing the click toggles the light. The component's enabled flag shows or hides the
 * renderer; a conversation disables it and restores the earlier state when it ends.
 */
using UnityEngine;

public class ElkhornMineTramLightAction : MonoBehaviour {
	public ElkhornMineTramLight tramLight;
	
	[HideInInspector]
	public bool rendererEnabled;
	
	public void Start() {
		EventManager.AddEventListener("start-conversation", () => {
			// Saves the enabled state, so a switch that was hidden before the conversation stays
			// hidden afterwards.
			rendererEnabled = enabled;
			enabled = false;
		});
		EventManager.AddEventListener("end-conversation", () => { 
			enabled = rendererEnabled;
		});
	}
	
	public void OnEnable() {
		renderer.enabled = true;
	}
	
	public void OnDisable() {
		renderer.enabled = false;
	}
	
	public void OnCursorEnter() {
		renderer.material.SetColor("_Color", new Color(0, 1, 0.53f, 1));
		Cursor.main.EnterScreenSpace();
	}
	
	public void OnCursorExit() {
		renderer.material.SetColor("_Color", new Color(1, 1, 1));
		Cursor.main.ExitScreenSpace();
	}
	
	public void OnCursorUp() {
		tramLight.ToggleLight();
	}
}
