/*
 * Activates the hierarchy while the player stands in this trigger and deactivates it when they
 * leave. FixedUpdate clears the presence flag and OnTriggerStay sets it again.
 */
using UnityEngine;

public class DistilleryProximity : MonoBehaviour {
  public GameObject hierarchy;
  
  protected bool havePlayer = false;
  
  public void OnTriggerStay(Collider other) {
    if (other.tag == "Player") {
      havePlayer = true;
    }
  }

  public void FixedUpdate() {
    havePlayer = false;
  }

  public void Update() {
    if (havePlayer && !hierarchy.activeSelf) {
      hierarchy.SetActive(true);
    }
    if (!havePlayer && hierarchy.activeSelf) {
      hierarchy.SetActive(false);
    }
  }
}
