/*
 * Turns the object about the vertical axis every frame so it faces the main camera horizontally.
 */
using UnityEngine;

public class DistilleryLeaves : MonoBehaviour {
  public DistilleryLeaves() {
  }

  public void Update() {
    Vector3 position = transform.position;
    position.y = 0;
    Vector3 camPosition = Camera.main.transform.position;
    camPosition.y = 0;
    
    transform.forward = (camPosition - position).normalized;
  }
}
