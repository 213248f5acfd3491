/*
 * Shows a clickable notes icon that turns green while the cursor is over a box centred on its
 * position and opens the pause menu's notes when the mouse is released there. Conversations hide
 * it, and afterwards it returns to the enabled state it had before.
 */
using UnityEngine;
using System;

public class JulianOverworldNotesIcon : MonoBehaviour {
    public Vector2 triggerExtents;

    [HideInInspector]
    public bool rendererEnabled;

    public void Start() {
        EventManager.AddEventListener("start-conversation", delegate() {
            // Saving the current state means an icon that was already disabled stays disabled
            // after the conversation ends.
            rendererEnabled = enabled;
            enabled = false;
        }, false);
        
        EventManager.AddEventListener("end-conversation", delegate() {
            enabled = rendererEnabled;
        }, false);
    }
    public void LateUpdate() {
        float aspectRatio = (float)Camera.main.pixelHeight / Camera.main.pixelWidth;
        // Only the width is scaled: at 1920x1080 the ratio is 0.5625, so a triggerExtents.x of 2
        // gives a box 1.125 wide.
        Vector2 boxExtents = new Vector2(triggerExtents.x * aspectRatio, triggerExtents.y);
        Rect triggerBox = new Rect(transform.position.x - boxExtents.x / 2.0f,
                                   transform.position.y - boxExtents.y / 2.0f,
                                   boxExtents.x, boxExtents.y);
        bool hover = triggerBox.Contains((Vector2)Cursor.main.screenPosition);
        if (hover && !PauseMenu.main.isPaused) {
            Cursor.main.clickOverride = true;
            OnCursorEnter();
            if (InputManager.main.CurrentMouseState.justReleased) {
                // Both calls clear the release, so any code that reads the mouse state later in
                // this frame does not act on the same click.
                InputManager.main.UnClickMouse();
                InputManager.main.CurrentMouseState.justReleased = false;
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
        // Without this, disabling the icon while it is hovered would leave the cursor override
        // set.
        Cursor.main.clickOverride = false;
    }

    public void OnCursorEnter() {
        renderer.material.SetColor("_Color", new Color(0f, 1f, 0.53f, 1f));
    }

    public void OnCursorExit() {
        renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f));
    }

    public void OnCursorUp() {
        PauseMenu.main.ShowNotes();
        Cursor.main.clickOverride = false;
    }

}
