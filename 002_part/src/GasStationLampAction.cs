/*
 * Clickable toggle for Conway's lamp. Enabling the component shows its renderer and GUITrigger,
 * and disabling hides both. Start leaves it disabled. rendererEnabled carries the enabled state
 * across a conversation: "start-conversation" saves it and disables the toggle, and
 * "end-conversation" restores it.
 */
using UnityEngine;

public class GasStationLampAction : MonoBehaviour {
	
	[HideInInspector]
	public bool rendererEnabled;
	
	public GasStationLampAction() {
	}
	
	public void Start() {
		
		EventManager.AddEventListener("start-conversation", ()=>{
			rendererEnabled = enabled;
			enabled = false;
		});
		
		EventManager.AddEventListener("end-conversation", ()=>{
			enabled = rendererEnabled;
		});
		
		GetComponent<GUITrigger>().enabled = false;
		enabled = false;
	}
	
	public void OnEnable() {
		renderer.enabled = true;
		GetComponent<GUITrigger>().enabled = true;
	}
	
	public void OnDisable() {
		renderer.enabled = false;
		GetComponent<GUITrigger>().enabled = false;
	}
	
	public void OnCursorEnter() {
		// Hovering tints the toggle green; leaving restores white.
		renderer.material.SetColor("_Color", new Color(0f, 1f, 0.53f, 1f));
		Cursor.main.EnterScreenSpace();
	}
	
	public void OnCursorExit() {
		renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
		Cursor.main.ExitScreenSpace();
	}
	
	public void OnCursorUp() {
		// Each click fires "lamp-off" or "lamp-on" to match the new state, then flips Conway's
		// lamp.
		if (GasStationConway.main.lampEnabled) {
			EventManager.TriggerEvent("lamp-off");
			GasStationConway.main.LampOff();
		}
		else {
			EventManager.TriggerEvent("lamp-on");
			GasStationConway.main.LampOn();
		}
	}
	
}
