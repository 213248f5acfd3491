/*
 * Keeps a snapshot of the left mouse button that stays the same for a whole frame, and controls
 * which cursor is shown. A single InputManager refreshes its MouseState lazily whenever
 * CurrentMouseState is read. Named events switch the cursor mode and copy the same mode into
 * PauseMenu.main. OnGUI draws a texture cursor at Cursor.main's position only while the mode is
 * GameCursor.
 */
using UnityEngine;
using System;
using System.Collections;

public class MouseState {
	public bool down = false;
	public bool justClicked = false;
	public bool justReleased = false;
	public Vector3 position;

	private MouseCursorState cursorState;

	/// <summary>
	/// Setting the mode also applies it. Hide and GameCursor both hide and lock the system cursor
	/// and differ only in whether Cursor.main is enabled. SystemCursor shows and unlocks the
	/// cursor, and any other value is stored without side effects.
	/// </summary>
	public MouseCursorState CursorState {
		get {
			return cursorState;
		}
		set {
			cursorState = value;
			switch (cursorState) {
				case MouseCursorState.Hide:
					Screen.showCursor = false;
					Screen.lockCursor = true;
					if (Cursor.main != null) Cursor.main.enabled = false;
					break;
				case MouseCursorState.SystemCursor:
					Screen.showCursor = true;
					Screen.lockCursor = false;
					if (Cursor.main != null) Cursor.main.enabled = false;
					break;
				case MouseCursorState.GameCursor:
					Screen.showCursor = false;
					Screen.lockCursor = true;
					if (Cursor.main != null) Cursor.main.enabled = true;
					break;
				default:
					break;
			}
		}
	}
}

public class InputManager : MonoBehaviour {
	public static InputManager main = null;
	public static bool debugMode = false;

	public Texture2D cursorTexture = null;
	public Vector2 cursorHotpointOffset = Vector2.zero;
	public Texture2D cursorMouseDownTexture = null;

	float mouseStateLastUpdatedTime = 0;
	MouseState mouseState;
	float minClickTime = 0.25f;
	float lastClickTime = 0;

	void Awake() {
		if (main) {
			throw new Exception("You should only have one InputManager in the scene");
		}
		main = this;

		// Creating the state here guarantees mouseState exists, in GameCursor mode, before any
		// Start or OnGUI reads it.
		UpdateMouseState();

		// If we're in the editor, don't let the player start in slow-mo mode.
		if (GameSettings.main.console || Application.isEditor) {
			Time.timeScale = 1f;
		}
	}

	void Start () {
		EventManager.AddEventListener("scene-intro-animation-start", delegate {
			mouseState.CursorState = MouseCursorState.Hide;
			PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		}, false);

		EventManager.AddEventListener("scene-intro-animation-complete", delegate {
			mouseState.CursorState = MouseCursorState.GameCursor;
			PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
		}, false);

		EventManager.AddEventListener("disable-cursor", delegate {
			InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
			PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		}, false);

		EventManager.AddEventListener("enable-cursor", delegate {
			InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
			PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
		}, false);
	}

	int timeScaleLevel = 0;
	public void Update() {
		if (GameSettings.main.console || Application.isEditor) {
			if (Input.GetKeyUp(KeyCode.F)) {
				if (timeScaleLevel == 0) {
					timeScaleLevel = 3;
				}
				else {
					timeScaleLevel = 0;
				}
				// The F key toggles the level between 0 and 3, which gives a time scale of 1 + 0*2
				// = 1 or 1 + 3*2 = 7.
				Time.timeScale = 1f + timeScaleLevel * 2f;
			}
		}
	}

	// When Window was hidden and come back, Cursor icon is hidden so this is for recovery.
	// http://forum.unity3d.com/threads/unhide-mouse-after-window-hide-and-showed-again.195775/page-2#post-2129133
	public IEnumerator OnApplicationFocus() {
		// In windowed mode only, this waits 0.1 s and then relocks the cursor unless the system
		// cursor is in use.
		if (!Screen.fullScreen) {
			yield return new WaitForSeconds(0.1f);
			if (CurrentMouseState.CursorState != MouseCursorState.SystemCursor) {
				Screen.lockCursor = true;
			}
		}
	}

	void OnGUI() {
		if (Cursor.main == null || mouseState.CursorState != MouseCursorState.GameCursor) return;

		Texture2D usedTexture = null;

		// screenPosition is scaled by the camera's pixel size, and y is flipped below because GUI
		// rects measure from the top. For example, (0.5, 0.25) on an 800x600 camera draws at (400
		// - offset.x, 450 - offset.y).
		float x = Cursor.main.screenPosition.x * Camera.main.pixelWidth;
		float y = Cursor.main.screenPosition.y * Camera.main.pixelHeight;

		if (CurrentMouseState.down && cursorMouseDownTexture != null) {
			usedTexture = cursorMouseDownTexture;
		}
		else if (cursorTexture != null) {
			usedTexture = cursorTexture;
		}

		if (usedTexture != null) {
			GUI.DrawTexture(new Rect(x - cursorHotpointOffset.x, Camera.main.pixelHeight - y - cursorHotpointOffset.y, usedTexture.width, usedTexture.height), usedTexture);
		}
	}

	public MouseState CurrentMouseState {
		get {
			// Time.time does not change within a frame, so only the first read in a frame
			// refreshes the state. justClicked and justReleased therefore hold for that whole
			// frame.
			if (Time.time > mouseStateLastUpdatedTime) {
				UpdateMouseState();
			}
			return mouseState;
		}
	}

	void UpdateMouseState() {
		if (mouseState == null) {
			mouseState = new MouseState();
			mouseState.position = Vector3.zero;
			mouseState.CursorState = MouseCursorState.GameCursor;
		}
		mouseStateLastUpdatedTime = Time.time;
		mouseState.justClicked = mouseState.justReleased = false;

		// A press counts only if the button was up and minClickTime (0.25 s) has passed since the
		// last counted click. A press held through that window registers on the first frame after
		// it. Press and release are checked with else-if, so down changes at most once per
		// refresh.
		if (!mouseState.down && Input.GetMouseButton(0) && Time.time - lastClickTime >= minClickTime) {
			lastClickTime = Time.time;
			mouseState.justClicked = true;
		}
		else if (mouseState.down && !Input.GetMouseButton(0)) {
			mouseState.justReleased = true;
		}

		if (mouseState.justClicked) mouseState.down = true;
		if (mouseState.justReleased) mouseState.down = false;
		
		mouseState.position = Input.mousePosition;
	}

	public void UnClickMouse() {
		CurrentMouseState.down = false;
		CurrentMouseState.justClicked = false;
	}

	/// <summary>
	/// Forces a click for this frame. On the next refresh, if the physical button is not held, the
	/// state reports justReleased.
	/// </summary>
	public void ClickMouse() {
		CurrentMouseState.down = true;
		CurrentMouseState.justClicked = true;
	}
}

public class CursorEvent {
	public Collider collider;
	public string message;

	public CursorEvent(Collider c, string m) {
		collider = c;
		message = m;
	}
}
