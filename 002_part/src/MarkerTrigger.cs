using UnityEngine;

// A flag object that helps the marker to determine when the cursor
// is over something, even if it overlaps other things in the 3d scene
// a MonoBehaviour attached to a plane in 3d space is always on top of
// physical geometry and 3d sprites. Behind it however, the plane blocks

public class MarkerTrigger : MonoBehaviour
{
    /// <summary>
    /// Static and shared by all triggers; cleared every FixedUpdate so it holds only while some
    /// trigger reports the cursor over it again.
    /// </summary>
    public static bool haveCursor;

    public bool silent;
    public Transform plane; // optional

    protected bool cursorActive = false;
    protected float cursorTimeout = 0;

    protected bool enteredScreenSpace = false;

    public virtual void OnDisable()
    {
        cursorActive = false;
        cursorTimeout = 0;
        // Leaves screen space only if this trigger entered it, so disabling mid-hold does not
        // leave the screen in that state.
        if( enteredScreenSpace ){
            Cursor.main.ExitScreenSpace();
            enteredScreenSpace = false;
        }
    }

    public virtual void OnCursorOver()
    {
    	// Enable the marker to move (called by Cursor instance)
        if( enabled ){
            haveCursor = true;
        }
    }

    public virtual void OnCursorDrag()
    {
    	// Cursor moves about the level, marker tries to move toward it
        if( enabled && haveCursor ){
            Vector3 point;
            if( plane != null ){
                // If this obj's plane is defined, restrict cursor movement to a ray
                // coincident with the plane forward, moving through the clicked point
                var p = new Plane(plane.forward,plane.position);
                // d is signed; stepping against the plane normal by the distance
                // brings the point back onto the plane.
                float d = p.GetDistanceToPoint(Cursor.main.position);
                point = Cursor.main.position - plane.forward * d;
            } else {
                point = Cursor.main.position;
            }
            Marker.main.Move(point);
        }
    }

    public virtual void OnCursorDown()
    {
        if( enabled ){
            // Initial mousedown event, start counting down into screen eclipse
            cursorActive = true;
            // Holding for 0.5 seconds without release switches into screen space.
            cursorTimeout = 0.5f;
            Marker.main.Lift();
        }
    }

    public virtual void OnCursorUp()
    {
        if( enabled ){
            // Mouse button finishd with click consideration
            cursorActive = false;
            // Leaves screen space before Drop so the marker is shown with the normal view back.
            if( enteredScreenSpace ){
                Cursor.main.ExitScreenSpace();
                enteredScreenSpace = false;
            }
            // Drop the stake
            Marker.main.Drop(silent);
        }
    }

    public virtual void Update()
    {
    	// Update the waiting game state for screen occlusion
        if( cursorActive && !Cursor.main.screenSpace ){
            // when a click lasts for more than a certain time
            // eclipse the screen and hide the game state
            cursorTimeout = Mathf.MoveTowards(cursorTimeout,0f,Time.deltaTime);
            // MoveTowards reaches exactly zero, so the equality test is reliable.
            if( cursorTimeout == 0 ){
                Cursor.main.EnterScreenSpace();
                enteredScreenSpace = true;
            }
        }
    }

    public virtual void FixedUpdate()
    {
        // Reset here and set again by OnCursorOver, so a drag without a current hover does not
        // move the marker.
        haveCursor = false;
    }
}
