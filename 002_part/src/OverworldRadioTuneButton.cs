/*
 * A plain tune button tunes once on press and then every frame after a quarter second held; a seek
 * button seeks once on release.
 */
using UnityEngine;

public class OverworldRadioTuneButton : MonoBehaviour { 
	public bool seek;
	
	[Range(-1f, 1f)]
	public int direction = 1;
	
	private bool pressing;
	private float pressDuration = 0.25f;
	private float pressTimer;
	
	private void Update () {
		if(pressing) {
			// pressTimer is zero only on the first pressed frame because it resets whenever
			// nothing is pressed; at 60 fps the next tune comes about 15 frames later.
			if(pressTimer == 0 || pressTimer >= pressDuration) {
				OverworldRadioTuner.main.Tune(direction);
			}
			
			pressTimer += Time.deltaTime;
		}
		else {
			pressTimer = 0;
		}
	}
	
	public void OnCursorEnter() {
		renderer.material.SetColor("_Color", new Color(0f, 1f, 0.53f, 1f));
		
		Cursor.main.EnterScreenSpace();
	}
	
	public void OnCursorExit() {
		renderer.material.SetColor("_Color", new Color(1f, 1f, 1f));
		
		Cursor.main.ExitScreenSpace();
		
		pressing = false;
	}
	
	public void OnCursorDown() {
		if(!seek) {
			pressing = true;
		}
	}
	
	public void OnCursorUp() {
		if(seek) {
			OverworldRadioTuner.main.Seek(direction);
		}

		pressing = false;
	}
}
