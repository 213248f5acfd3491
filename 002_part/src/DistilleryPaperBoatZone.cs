/*
 * Launches the paper boat once the player has stayed in this trigger for more than three seconds
 * while Doolittle idles. The boat is placed 15 units left of Doolittle on X and then drifts along
 * X at speed from then on.
 */
using UnityEngine;

public class DistilleryPaperBoatZone : MonoBehaviour {
  public CharacterManager doolittle;
  public DistilleryPaperBoat boat;
  public float speed;
  
  protected float delay = 0.0f;
  protected bool havePlayer = false;
  protected bool triggered = false;
  
  public void Start() {
  }

  public void Update() {
    if (!havePlayer) {
      // Leaving resets the timer, so the three seconds must be unbroken presence.
      delay = 0.0f;
    }
    // if the player is present and Doolittle isn't in the middle of an animation,
    // increase delay
    else if (doolittle.platform.idleState.weight > 0.5f) {
      // Time accrues only while the idle animation dominates, so Doolittle's animations pause the
      // count.
      delay += Time.deltaTime;
    }
    
    if (!triggered && delay > 3.0f) {
      triggered = true;
      StartBoat();
    }
    
    if (triggered) {
      Vector3 position = boat.transform.position;
      position.x += Time.deltaTime * speed;
      boat.transform.position = position;
    }
  }
  
  public void StartBoat() {
    Vector3 position = boat.transform.position;
    position.x = doolittle.transform.position.x - 15.0f;
    boat.transform.position = position;
  }
  
  /// <summary>
  /// Presence is cleared on every physics step, and OnTriggerStay sets it again.
  /// </summary>
  public void FixedUpdate() {
    havePlayer = false;
  }
  
  public void OnTriggerStay(Collider other) {
    if (other.tag == "Player") {
      havePlayer = true;
    }
  }
}
