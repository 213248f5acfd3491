/*
 * Keeps one on-screen overworld label with a padded box behind it, plus a list of titles that
 * callers push and pop. The shown title stays until it is popped, and then the most recently added
 * remaining title takes over.
 */
using UnityEngine;
using System.Collections.Generic;

public class OverworldLabel : MonoBehaviour { 
	public static OverworldLabel main;

	public GUIText labelText;
	public Transform labelBox;

	protected List<string> titleStack = new List<string>();
	protected string currentTitle = string.Empty;
	
	public void Awake() {
		if(!main) {
			main = this;	
		}
	}
	
	public void Update () {
		Rect rect = labelText.GetScreenRect();
		
		// The box is the text rect plus 20 by 10 pixels, as a halved screen fraction: 100 by 20
		// text on 800 by 600 gives 0.075 by 0.025.
		labelBox.localScale = new Vector3((rect.width + 20f) / Camera.main.pixelWidth / 2, (rect.height + 10f) / Camera.main.pixelHeight / 2, 0);
		labelBox.localPosition = new Vector3(0, 1f / (Camera.main.pixelHeight) * 5, 0);
	}
	
	public void SetTitle(string t) {
		// currentTitle keeps the caller's casing, which PopTitle compares against; only the shown
		// text is upper-cased.
		currentTitle = t;
		labelText.text = t.ToUpper();
	}
	
	public void PushTitle(string title) {
		if(!titleStack.Contains(title)) {
			titleStack.Add(title);
		}
		
		if(currentTitle == string.Empty) {
			SetTitle(title);
		}
	}
	
	public void PopTitle(string title) {
		if(!titleStack.Contains(title)) {
			return;
		}
		
		titleStack.Remove(title);
		
		if(currentTitle == title) {
			if(titleStack.Count > 0) {
				SetTitle(titleStack[titleStack.Count-1]);
			} else {
				currentTitle = string.Empty;
			}
		}
	}
}
