/*
 * Floats a popup (box, glow and pointer triangle) beside this object's projected screen point,
 * fading it in and out and keeping it on screen. Update recomputes placement only while faded out,
 * then rebuilds a hidden four-point mesh and advances the fade. OnWillRenderObject recomputes
 * placement while shown and lays out the parts just before drawing. UpdatePlacement writes
 * alignmentOffset and finalPlacement, and UpdateMesh, UpdateDisplay and screenPosition all read
 * them. While the cursor is over a visible modal, UpdateCursor carries Cursor.main along as the
 * modal moves.
 */
using UnityEngine;

public enum ModalPlacement {
  Above,
  Below,
  Right,
  Left,
  Center
}

public enum ModalLocking {
  Free,
  Horizontal,
  Vertical
}

public class Modal : MonoBehaviour {
  public ModalLocking locking = ModalLocking.Free;
  public ModalPlacement placement = ModalPlacement.Above;
  /// <summary>
  /// Added to each half-size of the box, so the mesh, display and trigger extents each grow by
  /// twice this value per axis.
  /// </summary>
  public float padding = 0;
  /// <summary>
  /// When set, UpdatePlacement recomputes alignmentOffset on each call as the screen gap from this
  /// object to this transform.
  /// </summary>
  public Transform alignment = null;
  
  public Vector2 boxSize = Vector2.one;
  public float triangleSize = 1;
  
  protected GUIMesh box;
  protected GUIMesh glow;
  protected GUIMesh triangle;
  protected GUITrigger trigger;
  
  [HideInInspector]
  public bool visible = false;
  [HideInInspector]
  public float alpha = 0;
  [HideInInspector]
  public Vector2 alignmentOffset = Vector2.zero;
  [HideInInspector]
  public bool isLocked = false;
  [HideInInspector]
  public ModalPlacement finalPlacement;
  
  [System.NonSerialized]
  [HideInInspector]
  public float depthBias = 0;
  
  /// <summary>
  /// Shared by all modals: the fraction of the half-screen kept clear when locking. Scaling x by
  /// aspect makes the gap the same number of pixels on both axes.
  /// </summary>
  public static float margin = 0.1f;
  
  /// <summary>
  /// alphaActual is the linear fade progress from 0 to 1, and alphaTarget is the value it moves
  /// toward.
  /// </summary>
  protected float alphaActual = 0;
  protected float alphaTarget = 0;
  
  protected Vector3 lastPosition = Vector3.zero;
  protected bool haveCursor = false;
  
  protected MeshFilter meshFilter;
  protected MeshRenderer meshRenderer;

  /// <summary>
  /// Expects child objects named Box, Glow and Triangle that carry GUIMesh, and throws if any is
  /// missing.
  /// </summary>
  public virtual void Awake () {
    box = transform.Find("Box").GetComponent<GUIMesh>();
    glow = transform.Find("Glow").GetComponent<GUIMesh>();
    triangle = transform.Find("Triangle").GetComponent<GUIMesh>();
    trigger = GetComponent<GUITrigger>();
    
    InstallMesh();
  }
  
  public virtual void Start () {
    // Parts stay hidden until the first fade-in enables them.
    box.renderer.enabled = false;
    glow.renderer.enabled = false;
    triangle.renderer.enabled = false;
    
    if (trigger) {
      trigger.screenSpace = false;
      trigger.correctAspectRatio = true;
    }
    
    UpdatePlacement();
  }
  
  /// <summary>
  /// The renderer has no materials; the mesh only gives bounds that follow the box, so
  /// meshRenderer.isVisible (read by withinScreen) reports whether the box area is in a camera
  /// view.
  /// </summary>
  protected void InstallMesh () {
    meshFilter = gameObject.AddComponent<MeshFilter>();
    meshFilter.mesh = new Mesh();
    
    meshRenderer = gameObject.AddComponent<MeshRenderer>();
    meshRenderer.material = null;
    meshRenderer.materials = new Material[0];
    
    UpdateMesh();
  }

  public virtual void Update () {
    if (trigger) {
      trigger.depthBias = depthBias;
    }
    
    // While shown, placement is recomputed in OnWillRenderObject instead, just before drawing.
    if (!isVisible) {
      UpdatePlacement();
    }
    
    UpdateMesh();
    UpdateVisibility();
    
    if (isVisible) {
      UpdateCursor();
    }
  }
  
  public virtual void OnWillRenderObject () {
    if (isVisible) {
      UpdatePlacement();
    }
    
    UpdateDisplay();
  }
  
  public virtual void UpdatePlacement () {
    // Neither requested nor still fading, so the last offsets are kept.
    if (!visible && !isVisible) {
      return;
    }
    
    float aspect = 1;
    Vector3 center = Vector3.zero;
    Vector3 location = Vector3.zero;
    Vector2 delta = Vector2.zero;
    Vector2 a = Vector2.zero;
    Vector2 max = Vector2.zero;
    Vector2 clampSize = Vector2.zero;
    
    isLocked = false;
    finalPlacement = placement;
    
    if (alignment != null || locking != ModalLocking.Free) {
      aspect = (float)Camera.main.pixelHeight / (float)Camera.main.pixelWidth;
      center = location = Camera.main.WorldToViewportPoint(transform.position);
    }
    
    if (alignment != null) {
      location = Camera.main.WorldToViewportPoint(alignment.position);
      delta = location - center;
      alignmentOffset.x = delta.x / aspect;
      alignmentOffset.y = delta.y;
    } else if (locking != ModalLocking.Free) {
      // With no alignment target, locking starts from the object's own point and a zero offset.
      alignmentOffset = Vector2.zero;
    }
    
    if (locking != ModalLocking.Free) {
      max = new Vector2(1 - margin * aspect, 1 - margin);
      // Maps viewport 0..1 to -1..1 so the screen edges sit at ±1. For example, location.y 0.98
      // gives a.y 0.96.
      a = new Vector2((location.x * 2) - 1, (location.y * 2) - 1);
      delta = a;
      
      // Runs only for Vertical locking, because Free is excluded above. A point past the top flips
      // the box to Below and is pulled to max.y, with delta.x scaled by the same ratio. Example:
      // with margin 0.1, max.y is 0.9, so a.y 0.96 becomes 0.9.
      if (locking != ModalLocking.Horizontal) {
        if (delta.y > max.y) {
          isLocked = true;
          finalPlacement = ModalPlacement.Below;
          delta.x *= max.y / delta.y;
          delta.y = a.y = max.y;
        }
        if (delta.y < -max.y) {
          isLocked = true;
          finalPlacement = ModalPlacement.Above;
          delta.x *= -max.y / delta.y;
          delta.y = a.y = -max.y;
        }
      }
      // Runs only for Horizontal locking. Past the right edge the box flips to Left, and past the
      // left edge it flips to Right.
      if (locking != ModalLocking.Vertical) {
        if (delta.x > max.x) {
          isLocked = true;
          finalPlacement = ModalPlacement.Left;
          delta.y *= max.x / delta.x;
          delta.x = a.x = max.x;
        }
        if (delta.x < -max.x) {
          isLocked = true;
          finalPlacement = ModalPlacement.Right;
          delta.y *= -max.x / delta.x;
          delta.x = a.x = -max.x;
        }
      }
    
      // Narrows the range along the locked edge by the box's full width (Above/Below) or height
      // (Left/Right) plus twice triangleSize, so the box slides along the edge without leaving the
      // screen.
      if (isLocked) {
        switch (finalPlacement) {
          case ModalPlacement.Above:
          case ModalPlacement.Below:
            clampSize.x = (box.transform.localScale.x * 2 + triangleSize * 2) * aspect;
            break;
          case ModalPlacement.Left:
          case ModalPlacement.Right:
            clampSize.y = box.transform.localScale.y * 2 + triangleSize * 2;
            break;
        }
        
        a.x = Mathf.Clamp(a.x, -max.x + clampSize.x, max.x - clampSize.x);
        a.y = Mathf.Clamp(a.y, -max.y + clampSize.y, max.y - clampSize.y);
        
        // Converts back to viewport units relative to center. Example: a.y 0.9 with center.y 0.98
        // gives 0.95 - 0.98 = -0.03.
        alignmentOffset.x = ((a.x * 0.5f + 0.5f) - center.x) / aspect;
        alignmentOffset.y = (a.y * 0.5f + 0.5f) - center.y;
      }
    }
  }
  
  /// <summary>
  /// Corners are placed in viewport space around the projected point and converted back to local
  /// space. Keeping center.z holds them at the object's camera depth. The offset equals the box
  /// position UpdateDisplay computes.
  /// </summary>
  public virtual void UpdateMesh () {
    float aspect = (float)Camera.main.pixelHeight / (float)Camera.main.pixelWidth;
    Vector3 center = Camera.main.WorldToViewportPoint(transform.position);
    Vector2 size = new Vector2(
      boxSize.x / 2 + padding,
      boxSize.y / 2 + padding
    );
    Vector2 offset = screenOffset;
    offset += alignmentOffset;
    
    Vector3 nw = center;
    nw.x += (offset.x - size.x) * aspect;
    nw.y += offset.y + size.y;
    nw = Camera.main.ViewportToWorldPoint(nw);
    nw = transform.InverseTransformPoint(nw);
    
    Vector3 ne = center;
    ne.x += (offset.x + size.x) * aspect;
    ne.y += offset.y + size.y;
    ne = Camera.main.ViewportToWorldPoint(ne);
    ne = transform.InverseTransformPoint(ne);
    
    Vector3 se = center;
    se.x += (offset.x + size.x) * aspect;
    se.y += offset.y - size.y;
    se = Camera.main.ViewportToWorldPoint(se);
    se = transform.InverseTransformPoint(se);
    
    Vector3 sw = center;
    sw.x += (offset.x - size.x) * aspect;
    sw.y += offset.y - size.y;
    sw = Camera.main.ViewportToWorldPoint(sw);
    sw = transform.InverseTransformPoint(sw);
    
    Mesh mesh = meshFilter.mesh;
    mesh.vertices = new Vector3[4]{ nw, ne, se, sw };
    // Four points are enough for bounds, and RecalculateBounds keeps isVisible in step with the
    // box.
    mesh.SetIndices(new int[4]{ 0, 1, 2, 3 }, MeshTopology.Points, 0);
    mesh.RecalculateBounds();
    meshFilter.mesh = mesh;
  }
  
  public virtual void UpdateVisibility () {
    // Leaving the view fades the modal out even while visible stays true.
    if (visible && withinScreen) {
      alphaTarget = 1;
    } else {
      alphaTarget = 0;
    }
    
    if (trigger) {
      trigger.enabled = visible;
    }
  
    // Skipped when settled at 0 or at 1. Otherwise alphaActual moves 4 units per second, so a full
    // fade takes 0.25 s; at a deltaTime of 0.02 each frame steps 0.08.
    if (alphaActual != 0 || alphaTarget != 0) {
      if (alphaActual != 1 || alphaTarget != 1) {
        alphaActual = Mathf.MoveTowards(
          alphaActual,
          alphaTarget,
          Time.deltaTime * 4
        );
        alpha = Lerp.EaseInOut(0, 1, alphaActual, 0, 1);

        box.renderer.material.SetFloat("_Alpha", alpha);
        glow.renderer.material.SetFloat("_Albedo", alpha);
        triangle.renderer.material.SetFloat("_Alpha", alpha);
        
        // OnModalHidden is sent once, on the frame alpha reaches 0. OnModalVisible is sent on
        // every fading frame with alpha above 0, fade-outs included.
        if (alphaActual == 0) {
          box.renderer.enabled = false;
          glow.renderer.enabled = false;
          triangle.renderer.enabled = false;

          if (trigger) {
            trigger.enabled = false;
          }
          
          SendMessage("OnModalHidden", SendMessageOptions.DontRequireReceiver);
        } else {
          box.renderer.enabled = true;
          glow.renderer.enabled = true;
          triangle.renderer.enabled = true;
          
          if (trigger) {
            trigger.enabled = true;
          }
          
          SendMessage("OnModalVisible", SendMessageOptions.DontRequireReceiver);
        }
      }
    }
  }
  
  /// <summary>
  /// lastPosition is first set in OnCursorEnter.
  /// </summary>
  public virtual void UpdateCursor () {
    if (haveCursor) {
      Vector3 current = screenPosition;
      Cursor.main.screenPosition += current - lastPosition;
      lastPosition = current;
    }
  }
  
  public virtual void UpdateDisplay () {
    if (!visible && !isVisible) {
      return;
    }
    
    Vector3 scale, triScale, rotation;
    Vector2 direction = Vector2.zero;
    
    // Center leaves direction at zero, so the box, glow and trigger sit on the anchor plus
    // alignmentOffset.
    switch (finalPlacement) {
      case ModalPlacement.Above:
        direction = Vector2.up;
        break;
      case ModalPlacement.Below:
        direction = -Vector2.up;
        break;
      case ModalPlacement.Right:
        direction = Vector2.right;
        break;
      case ModalPlacement.Left:
        direction = -Vector2.right;
        break;
    }
    
    scale = box.transform.localScale;
    scale.x = boxSize.x / 2 + padding;
    scale.y = boxSize.y / 2 + padding;
    box.transform.localScale = scale;
    
    // Example: Above, boxSize (2,1), padding 0 and triangleSize 0.2 give scale (1,0.5) and a box
    // offset of (0,0.7), equal to screenOffset.
    box.screenOffset.x = scale.x * direction.x;
    box.screenOffset.y = scale.y * direction.y;
    box.screenOffset += direction * triangleSize;
    box.screenOffset += alignmentOffset;

    // The glow is a square sized from the box width and shifted by only half the triangle.
    glow.transform.localScale = new Vector3(
      scale.x * 2,
      scale.x * 2,
      scale.x * 2
    );
    glow.screenOffset.x = scale.x * direction.x;
    glow.screenOffset.y = scale.y * direction.y;
    glow.screenOffset += direction * triangleSize / 2;
    glow.screenOffset += alignmentOffset;
    
    triScale = triangle.transform.localScale;
    triScale.x = triangleSize;
    triScale.y = triangleSize;
    triangle.transform.localScale = triScale;
    
    triangle.screenOffset = alignmentOffset;
    
    rotation = triangle.transform.localEulerAngles;
    // Vector2.Angle is unsigned, so Right and Left would both give 90. Negating it for positive x
    // gives Right -90, Left 90, Above 0 and Below 180.
    rotation.z = Vector2.Angle(Vector2.up, direction);
    
    if (direction.x > 0) {
      rotation.z *= -1;
    }
    
    triangle.transform.localEulerAngles = rotation;
    
    // The trigger mirrors the box's half-extents and offset, so hits match what is drawn.
    if (trigger) {
      trigger.extents.x = scale.x;
      trigger.extents.y = scale.y;
      
      trigger.offset.x = scale.x * direction.x;
      trigger.offset.y = scale.y * direction.y;
      trigger.offset += direction * triangleSize;
      trigger.offset += alignmentOffset;
    }
  }
  
  /// <summary>
  /// Distance from the anchor to the box center: triangle length plus half the box plus padding
  /// along the placement axis, and zero for Center.
  /// </summary>
  public virtual Vector2 screenOffset {
    get {
      switch (finalPlacement) {
        case ModalPlacement.Above:
          return new Vector2(0, triangleSize + boxSize.y / 2 + padding);
        case ModalPlacement.Below:
          return new Vector2(0, -(triangleSize + boxSize.y / 2 + padding));
        case ModalPlacement.Right:
          return new Vector2(triangleSize + boxSize.x / 2 + padding, 0);
        case ModalPlacement.Left:
          return new Vector2(-(triangleSize + boxSize.x / 2 + padding), 0);
      }
      
      return Vector2.zero;
    }
  }
  
  public virtual bool withinScreen {
    get {
      return meshRenderer.isVisible;
    }
  }
  
  /// <summary>
  /// True while any alpha remains, so it stays true through a fade-out after visible is cleared.
  /// </summary>
  public virtual bool isVisible {
    get {
      return alphaActual > 0;
    }
  }
  
  /// <summary>
  /// The anchor's viewport point shifted by alignmentOffset, with x converted back by aspect.
  /// </summary>
  public virtual Vector3 screenPosition {
    get {
      float aspect = (float)Camera.main.pixelHeight / (float)Camera.main.pixelWidth;
      return Camera.main.WorldToViewportPoint(transform.position)
        + new Vector3(alignmentOffset.x * aspect, alignmentOffset.y, 0);
    }
  }
  
  /// <summary>
  /// Takes the cursor only when the modal is requested visible.
  /// </summary>
  public virtual void OnCursorEnter () {
    if (Cursor.main && visible) {
      haveCursor = true;
      Cursor.main.EnterScreenSpace();
      lastPosition = screenPosition;
    }
  }
  
  public virtual void OnCursorExit () {
    if (Cursor.main) {
      haveCursor = false;
      Cursor.main.ExitScreenSpace();
    }
  }
  
  public virtual void OnEnable () {
    if (visible) {
      box.renderer.enabled = true;
      glow.renderer.enabled = true;
      triangle.renderer.enabled = true;
      
      if (trigger) {
        trigger.enabled = true;
      }
    }
  }
  
  /// <summary>
  /// Hides the parts without changing visible or alpha, so OnEnable can show them again if visible
  /// is still set.
  /// </summary>
  public virtual void OnDisable () {
    if (box) {
      box.renderer.enabled = false;
    }
    
    if (glow) {
      glow.renderer.enabled = false;
    }
    
    if (triangle) {
      triangle.renderer.enabled = false;
    }
    
    if (trigger) {
      trigger.enabled = false;
    }
  }

}
