/*
 * Moves a 3D cursor along either the head sightline or a mouse-steered ray, raycasts the scene,
 * and sends mouse-style messages to hit colliders. Hover and button changes are found in
 * LateUpdate and queued by Dispatch, then delivered in FixedUpdate. It relies on
 * RiftSightline.main for the ray origin, head axes and clamping. The first instance becomes main.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RiftCursorEvent {
  public Collider collider;
  public string message;
  
  public RiftCursorEvent (Collider c, string m) {
    collider = c;
    message = m;
  }
}

public class RiftCursor : MonoBehaviour {
  public static RiftCursor main;
  public bool lockMouse;
  public bool lockToCenter;
  public Vector2 sensitivity;
  public float maxAngle;
  
  [HideInInspector]
  public Ray inputRay;
  
  protected bool haveButton = false;
  protected Collider hoverCollider = null;
  protected Collider activeCollider = null;
  /// <summary>
  /// Filled in LateUpdate and drained in FixedUpdate. Events wait until the next physics step, and
  /// one step delivers every queued event.
  /// </summary>
  protected Queue<RiftCursorEvent> events;
  
  public Vector3 position {
    get {
      return transform.position;
    }
    
    set {
      transform.position = value;
    }
  }
  
  public void Awake () {
    if (!main) {
      main = this;
    }
    
    events = new Queue<RiftCursorEvent>();
  }
  
  public void Start () {
    inputRay = RiftSightline.main.ray;
    
    // Takes the sightline ray again one frame later, after RiftSightline.Update has moved to the
    // midpoint of the cameras.
    StartCoroutine(TimeUtils.DelayOneFrame(delegate() {
      inputRay = RiftSightline.main.ray;
    }));
  }

  public void FixedUpdate () {
    while (events.Count > 0) {
      RiftCursorEvent ev = events.Dequeue();
      
      // Skips colliders destroyed since queuing.
      if (ev.collider != null) {
            ev.collider.SendMessage(ev.message, SendMessageOptions.DontRequireReceiver);
      }
    }
  }
  
  public void LateUpdate () {
    if (lockMouse) {
      Screen.lockCursor = true;
      Screen.showCursor = false;
    }
    
    Ray ray;
    
    if (lockToCenter) {
      ray = RiftSightline.main.ray;
    } else {
      UpdateInputRay();
      ray = inputRay;
    }
    
    RaycastHit hit;
    
    // The mask excludes Unity's built-in layer 2 (Ignore Raycast).
    if (Physics.Raycast(ray, out hit, float.PositiveInfinity, ~(1 << 2))) {
      transform.position = hit.point;

      // Sends Enter on a new target, Over while it stays the same, and Exit then Enter when it
      // changes.
      if (!hoverCollider) {
        Dispatch(hit.collider, "OnCursorEnter");
      } else if (hoverCollider == hit.collider) {
        Dispatch(hit.collider, "OnCursorOver");
      } else { 
        Dispatch(hoverCollider, "OnCursorExit");
        Dispatch(hit.collider, "OnCursorEnter");
      }
      
      hoverCollider = hit.collider;
    } else {
      // On a miss, the cursor keeps its previous distance but moves onto the new ray.
      transform.position = ray.origin + ray.direction * Vector3.Distance(ray.origin, transform.position);
      
      if (hoverCollider) {
        Dispatch(hoverCollider, "OnCursorExit");
      }
      
      hoverCollider = null;
    }
    
    bool down = Input.GetMouseButton(0);
    
    // haveButton holds last frame's button state, so Down fires only on the press edge. Drag
    // repeats while held, and release sends Up, plus UpAsButton if the cursor is still on the same
    // collider.
    if (activeCollider && haveButton) {
      if (down) {
        Dispatch(activeCollider, "OnCursorDrag");
      } else {
        Dispatch(activeCollider, "OnCursorUp");
        
        if (activeCollider == hoverCollider) {
          Dispatch(activeCollider, "OnCursorUpAsButton");
        }
        
        activeCollider = null;
      }
    } else if (hoverCollider && down && !haveButton) {
      activeCollider = hoverCollider;
      Dispatch(activeCollider, "OnCursorDown");
    }
    
    haveButton = down;

		transform.forward = ray.direction;
  }
  
  /// <summary>
  /// Turns the previous input ray by this frame's mouse motion around head-relative axes. Right is
  /// flattened to horizontal, and up is derived from it. Horizontal motion uses sensitivity.y and
  /// vertical motion uses negated sensitivity.x. The origin always follows the sightline.
  /// </summary>
  public void UpdateInputRay () {
    Vector3 baseDirection = RiftSightline.main.transform.forward;
    Vector3 baseRight = RiftSightline.main.transform.right;
    baseRight.y = 0;
    baseRight.Normalize();
    Vector3 baseUp = Vector3.Cross(baseDirection, baseRight);
    
    float xAxis = Input.GetAxis("Mouse X") * sensitivity.y;
    float yAxis = Input.GetAxis("Mouse Y") * -sensitivity.x;
    
    Quaternion rotation = Quaternion.LookRotation(inputRay.direction, baseUp) * Quaternion.Euler(yAxis, xAxis, 0);
    Ray newRay = new Ray(RiftSightline.main.ray.origin, rotation * Vector3.forward);
    
    // Beyond maxAngle from the sightline, the direction becomes the head rotation turned at most
    // maxAngle degrees toward the mouse rotation.
    if (Vector3.Angle(newRay.direction, RiftSightline.main.ray.direction) > maxAngle) {
      newRay.direction = Quaternion.RotateTowards( 
        RiftSightline.main.transform.rotation,
        rotation,
        maxAngle
      ) * Vector3.forward;
    }
    
    inputRay = newRay;
  }
  
  public void Dispatch (Collider collider, string message) {
    events.Enqueue(new RiftCursorEvent(collider, message));
  }

}
