/*
 * Toggles the radio's muted flag on click, swaps its icon component and hides the radio controls
 * while muted. Start always begins unmuted, and hovering highlights the icon and moves the cursor
 * into screen space.
 */
using UnityEngine;

public class OverworldRadioMuteButton : MonoBehaviour { 
	private float opacity = 1f;
	
	private void Start () {
		SetUnMuted();
	}
	
	public void OnCursorEnter() {
		renderer.material.SetColor("_Color", new Color(0f, 1f, 0.53f, 1f));
		
		Cursor.main.EnterScreenSpace();
	}
	
	public void OnCursorExit() {
		renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, opacity));
		
		Cursor.main.ExitScreenSpace();
	}
	
	public void OnCursorUpAsButton() {
		if(OverworldRadioTuner.main.muted) {
			SetUnMuted();
		}
		else {
			SetMuted();
		}
	}
	
	private void SetUnMuted() {
		OverworldRadioTuner.main.muted = false;
			
		if(gameObject.GetComponent<IconRadioOnLines>() != null) {
			// Destroy takes effect at the end of the frame, so both icon components exist for that
			// frame.
			Destroy(GetComponent<IconRadioOnLines>());
		}
		
		IconRadioOffLines iconRadioOffLines = gameObject.AddComponent<IconRadioOffLines>();
		
		iconRadioOffLines.correctAspectRatio = true;
		iconRadioOffLines.screenSpace = true;
		
		OverworldRadioControls.main.gameObject.SetActive(true);
	}
	
	private void SetMuted() {
		OverworldRadioTuner.main.muted = true;
			
		if(gameObject.GetComponent<IconRadioOffLines>() != null) {
			Destroy(GetComponent<IconRadioOffLines>());
		}
		
		IconRadioOnLines iconRadioOnLines = gameObject.AddComponent<IconRadioOnLines>();
		
		iconRadioOnLines.correctAspectRatio = true;
		iconRadioOnLines.screenSpace = true;
		
		OverworldRadioControls.main.gameObject.SetActive(false);
	}
}
