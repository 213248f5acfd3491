/*
 * Acts as a screen-space toggle button for the museum umbrella. Each LateUpdate hit-tests the
 * cursor against a rectangle centred on the object, tints the button while the cursor is over it
 * and, on a mouse release inside, fires the open or close event and saves the new state. Listeners
 * added in Start switch the component off during conversations, and OnEnable and OnDisable show or
 * hide the renderer.
 */
using UnityEngine;

public class ScreenSpaceMuseumUmbrellaAction : MonoBehaviour {

    public MuseumCharacterUmbrella umbrella;
    public Vector2 triggerExtents;

    [HideInInspector] public bool rendererEnabled;

    public ScreenSpaceMuseumUmbrellaAction() {
	}

	// Use this for initialization
	public void Start () {
        EventManager.AddEventListener("start-conversation", () => {
            // Remembers whether the button was on, so end-conversation restores that state instead
            // of always turning it on.
            rendererEnabled = enabled;
            enabled = false;
        }, false);
        EventManager.AddEventListener("end-conversation", () => {
            enabled = rendererEnabled;
        }, false);
        EventManager.AddEventListener("umbrella-disable", () => {
            enabled = false;
        }, false);
        EventManager.AddEventListener("umbrella-enable", () => {
            enabled = true;
        }, false);
	}

    public void LateUpdate() {
        float aspectAdjustment = Camera.main.pixelHeight / Camera.main.pixelWidth;
        Vector2 extents = new Vector2(triggerExtents.x * aspectAdjustment, triggerExtents.y);
        // The rectangle is centred on the position: a position y of 300 with extents.y of 50 spans
        // 275 to 325.
        Rect rect = new Rect(
            transform.position.x - extents.x / 2f,
            transform.position.y - extents.y / 2f,
            extents.x,
            extents.y
        );

        var contained = rect.Contains((Vector2)Cursor.main.screenPosition);
        if (contained) {
            Cursor.main.clickOverride = true;
            // Runs on every frame the cursor is inside, so the hover tint is reapplied each time.
            OnCursorEnter();
            if (InputManager.main.CurrentMouseState.justReleased) {
                InputManager.main.UnClickMouse();
                OnCursorUp();
            }
        } else {
            Cursor.main.clickOverride = false;
            OnCursorExit();
        }
    }

    public void OnEnable() {
        renderer.enabled = true;
    }

    public void OnDisable() {
        renderer.enabled = false;
        // Clears the cursor override so it does not stay set while the button is off.
        Cursor.main.clickOverride = false;
    }

    public void OnCursorEnter() {
        renderer.material.SetColor("_Color", new Color(0, 1, 0.53f, 1));
    }

    public void OnCursorExit() {
        renderer.material.SetColor("_Color", new Color(1, 1, 1));
    }

    public void OnCursorUp() {
        // The umbrella is switched to the opposite of its current state.
        if (umbrella.umbrellaEnabled) {
            EventManager.TriggerEvent("umbrella-close");
            GameStateManager.main.SetGameVar("museum-umbrella-is-open", "false", true);
        } else {
            EventManager.TriggerEvent("umbrella-open");
            GameStateManager.main.SetGameVar("museum-umbrella-is-open", "true", true);
        }
    }
}
