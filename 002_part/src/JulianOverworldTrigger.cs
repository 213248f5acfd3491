/*
 * Singleton that turns cursor input on this object into a movement target for the bird and its
 * marker, ignoring input from an actor-lock event until actor-release. A press hides the marker
 * and, if held 0.5 s outside screen space, enters screen space. Dragging over the object steers
 * the target and calls HitTarget. Release leaves screen space unless forced, shows the marker at
 * the cursor and calls HitTarget.
 */
using UnityEngine;

public class JulianOverworldTrigger : MonoBehaviour
{
	public static JulianOverworldTrigger main;
	public Transform target;
	public JulianOverworldBird bird;
	public JulianOverworldMarker marker;
	public bool forceScreenSpace;

  [HideInInspector]
  public bool suppress;

  protected bool haveCursor;
  protected bool cursorActive;
  protected float cursorTimeout;

  public void Awake ()
  {
    if ( !main )
      main = this;
  }
	
	public void Start ()
	{
	  EventManager.AddEventListener( "actor-lock", OnActorLock );
	  EventManager.AddEventListener( "actor-release", OnActorRelease );

    if( forceScreenSpace )
      Cursor.main.EnterScreenSpace();
	}
	
	public void SetTarget ( Vector3 position, bool hitTarget = false )
	{
	  // Target and marker always move together; hitTarget picks between calling HitTarget and
	  // ClearTarget on the bird.
	  target.position = marker.transform.position = position;
	  
    if( hitTarget )
	    bird.HitTarget();
	  else
	    bird.ClearTarget();
	}

	public void OnActorLock ()
	{
	  suppress = true;
	}
	
	public void OnActorRelease ()
	{
	  suppress = false;
	}
	
	public void OnCursorOver ()
	{
    haveCursor = true;
	}
	
	public void OnCursorDrag ()
	{
	  if( !suppress && haveCursor )
	  {
	    target.position = Cursor.main.position;
	    bird.HitTarget();
	  }
	}

	public void OnCursorDown ()
	{
	  if( !suppress )
	  {
	    cursorActive = true;
	    cursorTimeout = 0.5f;
	    marker.hidden = true;
	    target.position = Cursor.main.position;
    }
	}
	
	public void OnCursorUp ()
	{
	  if( !suppress )
	  {
	    cursorActive = false;
	    
	    if( !forceScreenSpace )
	      Cursor.main.ExitScreenSpace();

	    marker.hidden = false;
	    target.position = marker.transform.position = Cursor.main.position;

	    bird.HitTarget();
	  }
	}

  public void Update ()
  {
    if( !suppress && cursorActive && !Cursor.main.screenSpace )
    {
      cursorTimeout = Mathf.MoveTowards( cursorTimeout, 0, Time.deltaTime );

      if( cursorTimeout == 0 && !forceScreenSpace )
        Cursor.main.EnterScreenSpace();
    }
  }
  
  public void LateUpdate ()
  {
    // Cleared every frame, so OnCursorDrag acts only when OnCursorOver set haveCursor earlier in
    // the same frame.
    haveCursor = false;
  }
}
