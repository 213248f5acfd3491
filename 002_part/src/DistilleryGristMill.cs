/*
 * Animates a mill wheel every frame from elapsed time: a steady spin about its local Y axis plus a
 * sine wobble about X.
 */
using UnityEngine;

public class DistilleryGristMill : MonoBehaviour {
  public Transform wheel;
  
  public float wheelSpinSpeed;
  public float wheelWobbleSpeed;
  public float wheelWobbleMagnitude;
  
  public void Start() {
  }

  public void Update() {
    // Angles are rebuilt from Time.time each frame rather than added to, so no error accumulates.
    wheel.localEulerAngles = new Vector3(Mathf.Sin(Time.time * wheelWobbleSpeed) * wheelWobbleMagnitude, 
                                         Time.time * wheelSpinSpeed,
                                         0.0f);
  }
}
