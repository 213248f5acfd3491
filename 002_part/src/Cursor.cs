/*
 * Moves a world-space cursor with the mouse by keeping a viewport position, casting a ray from the
 * main camera through it each LateUpdate and placing the object at the hit point. Hover and button
 * changes found in LateUpdate are queued as collider and message pairs, and are only sent by
 * SendMessage in the next FixedUpdate. A haunted mode takes over input and glides the viewport
 * position toward a target. A counted lock set by EnterScreenSpace and ExitScreenSpace chooses
 * whether mouse movement starts from the stored viewport position or from the reprojected world
 * position.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Cursor : MonoBehaviour {
    public static Cursor main;
    [NonSerialized]
    [HideInInspector]
    public int mask = ~(0x1 << 2);
    public Vector3 position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
            // Keeps the stored viewport position matched, so screen-space and haunted motion
            // continue from the new point.
            screenPosition = Camera.main.WorldToViewportPoint(value);
        }
    }
    public bool alwaysForceScreenSpace;
    public bool screenSpace;
    public bool logAllHovers;
    public bool clickOverride;
    [HideInInspector]
    public Vector3 screenPosition;
    public bool haunted;
    public Vector3 hauntedTargetPosition;
    public float minHauntedDistance;
    public Action hauntedCallback;

    protected bool haveButton;

    protected Collider hoverCollider;
    protected Collider activeCollider;

    protected Queue<CursorEvent> events;
    /// <summary>
    /// Nesting depth of EnterScreenSpace calls; screen space stays on while it is above zero.
    /// </summary>
    protected int screenSpaceLockCount;

    public void Awake () {
        // Only the first instance becomes main; later ones leave it unchanged.
        if (main == null)
            main = this;

        // Starts at the viewport centre.
        screenPosition = new Vector3(0.5f, 0.5f, 0f);
        events = new Queue<CursorEvent>();
    }
        private void Start() {
            EventManager.AddEventListener("unhaunt-mouse", UnhauntMouse, false);
        }

    public void FixedUpdate () {
        // Drains the whole queue, so events gathered over several frames go out together; a
        // destroyed or null collider just drops its message.
        while (events.Count > 0) {
            CursorEvent current = events.Dequeue();

            if (current.collider != null)
                current.collider.SendMessage(current.message, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void LateUpdate () {
        // The pixel sizes are floats, so 1920/1080 gives 1.78.
        float aspectRatio = Camera.main.pixelWidth / Camera.main.pixelHeight;
        Vector3 viewportPosition;

        if (haunted) {
            // Moves at 0.25 viewport units per second, so crossing half the screen takes two
            // seconds.
            screenPosition = Vector3.MoveTowards(screenPosition, 
                                                 hauntedTargetPosition, 
                                                 Time.deltaTime * 0.25f);

            // When a callback exists, haunted stays true, so the callback runs again every frame
            // in range until UnhauntMouse or other code clears it.
            if (Vector3.Distance(screenPosition, hauntedTargetPosition) < minHauntedDistance) {
                if (hauntedCallback != null) {
                    hauntedCallback();
                } else {
                    haunted = false;
                }
            }

            viewportPosition = screenPosition;
        } else {
            if (screenSpace) {
                viewportPosition = screenPosition;
            } else {
                // Reprojecting the world point means camera movement since the last frame shifts
                // the starting viewport position.
                viewportPosition = Camera.main.WorldToViewportPoint(transform.position);
            }

            if (GameSettings.main.invertMouse) {
                viewportPosition.y -= Input.GetAxis("Mouse Y") * GameSettings.main.cursorSensitivity * aspectRatio;
            } else {
                viewportPosition.y += Input.GetAxis("Mouse Y") * GameSettings.main.cursorSensitivity * aspectRatio;
            }

            // Example: a sensitivity of 0.01 and a Mouse X of 2 move the cursor 0.02, a fiftieth
            // of the viewport width.
            viewportPosition.x += Input.GetAxis("Mouse X") * GameSettings.main.cursorSensitivity;

            // Clamping keeps the ray inside the camera's view.
            viewportPosition.y = Mathf.Clamp01(viewportPosition.y);
            viewportPosition.x = Mathf.Clamp01(viewportPosition.x);
        }

        Ray ray = Camera.main.ViewportPointToRay(viewportPosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
            transform.position = hit.point;

            // The first hit after nothing sends Enter, the same collider again sends Over, and a
            // change sends Exit to the old collider before Enter to the new one.
            if (hoverCollider == null) {
                Dispatch(hit.collider, "OnCursorEnter");
            } else if (hoverCollider == hit.collider) {
                if (logAllHovers) {
                    Debug.Log(hit.collider.gameObject.name + "|" + Time.time);
                }

                Dispatch(hit.collider, "OnCursorOver");
            } else {
                Dispatch(hoverCollider, "OnCursorExit");
                Dispatch(hit.collider, "OnCursorEnter");
            }

            hoverCollider = hit.collider;
        } else {
            // On a miss, the cursor keeps its distance from the ray origin but moves along the new
            // ray.
            transform.position = ray.origin + ray.direction * Vector3.Distance(ray.origin, transform.position);
            
            if (hoverCollider != null)
                Dispatch(hoverCollider, "OnCursorExit");
            
            hoverCollider = null;
        }

        // clickOverride makes the button read as up, which releases any active drag.
        bool isButtonDown = InputManager.main.CurrentMouseState.down && !clickOverride ;

        // haveButton holds last frame's state, so Down fires only on the press edge over a hovered
        // collider, and a press started over nothing never becomes a drag.
        if (activeCollider != null && haveButton) {
            if (isButtonDown) {
                Dispatch(activeCollider, "OnCursorDrag");
            } else {
                Dispatch(activeCollider, "OnCursorUp");
                
                // UpAsButton needs the release to land on the same collider that took the press.
                if (activeCollider == hoverCollider)
                    Dispatch(activeCollider, "OnCursorUpAsButton");
                
                activeCollider = null;
            }
        } else if (hoverCollider != null && isButtonDown && !haveButton) {
            activeCollider = hoverCollider;
            Dispatch(activeCollider, "OnCursorDown");
        }

        haveButton = isButtonDown;
        // Stored as the next frame's screen-space starting point.
        screenPosition = viewportPosition;
    }
    
    /// <summary>
    /// Delivery waits for the next FixedUpdate.
    /// </summary>
    public void Dispatch (Collider collider, string message) {
        events.Enqueue(new CursorEvent(collider, message));
    }

    public void EnterScreenSpace () {
        screenSpaceLockCount++;
        UpdateScreenSpaceSetting();
    }

    public void ExitScreenSpace () {
        screenSpaceLockCount--;
        UpdateScreenSpaceSetting();
    }

    protected void UpdateScreenSpaceSetting () {
        // Forcing returns before the clamp below, so the count is left as it is.
        if (alwaysForceScreenSpace) {
            screenSpace = true;
            return;
        }

        if (screenSpaceLockCount > 0) {
            screenSpace = true;
        } else {
            screenSpace = false;
        }

        // An unmatched Exit is absorbed here, so the next Enter turns screen space back on.
        if (screenSpaceLockCount < 0)
            screenSpaceLockCount = 0;
    }

    public void HauntMouse (Vector3 targetPosition, float minDistance, Action callback) {
        haunted = true;
        hauntedTargetPosition = targetPosition;
        minHauntedDistance = minDistance;
        hauntedCallback = callback;
    }

    /// <summary>
    /// Also reached through the unhaunt-mouse event registered in Start.
    /// </summary>
    public void UnhauntMouse () {
        haunted = false;
        hauntedCallback = null;
    }
}
