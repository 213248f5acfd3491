/*
 * Shows its label while the shuttle is inside this trigger and hides it after the shuttle leaves,
 * using a per-physics-step presence flag. It can optionally add darkness to staging once, the
 * first time the shuttle exits.
 */
using UnityEngine;

public class DistilleryLabelArea : MonoBehaviour {
  public string label;
  public bool increaseDarkness = false;
  
  protected bool haveShuttle = false;
  protected bool contributedToDarkness = false;

  public void Start() {
  }

  public void Update() {
    if (haveShuttle && DistilleryLabel.main.text != label) {
      DistilleryLabel.main.ShowLabel(label);
    }
    // Hides only when this area's label is the one showing, so it never clears another area's
    // label.
    if (!haveShuttle && DistilleryLabel.main.text == label) {
      DistilleryLabel.main.HideLabel();
    }
  }
  
  public void FixedUpdate() {
    haveShuttle = false;
  }
  
  public void OnTriggerStay(Collider other) {
    if (other.gameObject.name == "DistilleryShuttle") {
      haveShuttle = true;
    }
  }
  
  public void OnTriggerExit(Collider other) {
    if (other.gameObject.name == "DistilleryShuttle" && increaseDarkness && !contributedToDarkness) {
      DistilleryStaging.main.IncrementDarkness(0.1f);
      contributedToDarkness = true;
    }
  }
}
