/*
 * Scales this object to cover the view frustum: depth frustumTriggerDepth, and width and height
 * from the field of view. Recalculate runs once in Start and must be called again if the field of
 * view changes.
 */
using UnityEngine;

public class RiftFrustum : MonoBehaviour {
  public static RiftFrustum main;
  public float frustumTriggerDepth = 50;
  public float frustumTriggerScale = 1;

  public void Awake () {
    if (!main) {
      main = this;
    }
  }

  public void Start () {
    Recalculate();
  }
  
  public void Recalculate () {
    float fieldOfView = RiftSightline.main.fieldOfView;
    Vector3 scale = Vector3.one;
    
    scale.z = frustumTriggerDepth;
    // Example: a 90° field of view gives tan 45° = 1, so with scale 1 and depth 50 the object is
    // 50 × 50 × 50.
    scale.x = scale.y = Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad) * frustumTriggerDepth * frustumTriggerScale;
    
    transform.localScale = scale;
  }
}
