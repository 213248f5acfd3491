/*
 * Drives a darkening overlay from named events. Each event sets a start opacity, a target and a
 * duration. LateUpdate interpolates opacity from the elapsed time and mirrors it into
 * DialogBox.overlayAlbedo, and Update pushes it to the material, hiding the renderer at zero.
 */
using UnityEngine;

public class DialogFader : MonoBehaviour {

    private float opacity = 0f;
	private bool suppressed = false;

	private float startOpacity;
	private float targetOpacity = 0f;
	private float fadeStartTime;
	private float fadeDuration = 5f;

	// Use this for initialization
	void Start () {
		EventManager.AddEventListener ("dialog-darken-slow", delegate {
			// Each timed fade starts from fully clear or fully dark, whatever the current opacity
			// is.
			startOpacity = 0;
			targetOpacity = 1;
			fadeDuration = 30;
			fadeStartTime = Time.time;
		}, false);

		EventManager.AddEventListener ("dialog-darken-fast", delegate {
			startOpacity = 0;
			targetOpacity = 1;
			fadeDuration = 10;
			fadeStartTime = Time.time;
		}, false);

		EventManager.AddEventListener ("dialog-darken-instant", delegate {
			// Setting start and target to the same value keeps LateUpdate's interpolation at that
			// value.
			opacity = startOpacity = targetOpacity = 1;
		}, false);

		EventManager.AddEventListener ("dialog-lighten-slow", delegate {
			startOpacity = 1;
			targetOpacity = 0;
			fadeDuration = 5;
			fadeStartTime = Time.time;
		}, false);

		EventManager.AddEventListener ("dialog-lighten-fast", delegate {
			startOpacity = 1;
			targetOpacity = 0;
			fadeDuration = 2;
			fadeStartTime = Time.time;
		}, false);

		EventManager.AddEventListener ("dialog-lighten-instant", delegate {
			opacity = startOpacity = targetOpacity = 0;
		}, false);
	}

	public void Update () {
		
		opacity = Mathf.Max(opacity, 0);
		opacity = Mathf.Min(opacity, 1);
		
		if (opacity == 0 && !suppressed) {
			suppressed = true;
			renderer.enabled = false;
		}
		
		if (opacity > 0 && suppressed) {
			suppressed = false;
			renderer.enabled = true;
		}
		
		if (renderer.enabled) {
			renderer.material.SetFloat("_Alpha", opacity);
		}
	}

	void LateUpdate() {
		float time = Mathf.Clamp(Time.time - fadeStartTime, 0, fadeDuration);
		// For a 30 s darken, 15 s in gives opacity 0.5 and overlayAlbedo 0.5; Update applies it on
		// the next frame.
		opacity = Mathf.Lerp(startOpacity, targetOpacity, time / fadeDuration);
		DialogBox.overlayAlbedo = 1f - opacity;
	}
}
