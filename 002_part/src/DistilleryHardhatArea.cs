/*
 * Tracks which of three named characters are inside this trigger. FixedUpdate clears the flags and
 * OnTriggerStay sets them again on each physics step. After the storage-entered event, Update
 * raises a one-time event once all three are present. Doolittle leaving while Conway and Shannon
 * are inside toggles the hardhats, using the static wearing flag.
 */
using UnityEngine;

/**
This trigger mechanism is very picky about ensuring the appropriate characters are in scene
to receive the hardhats
**/
public class DistilleryHardhatArea : MonoBehaviour {
  protected bool haveConway = false;
  protected bool haveShannon = false;
  protected bool haveDoolittle = false;
  
  bool waitingForCharacters = false;

  void Start() {
    EventManager.AddEventListener("enter-personnel-storage", () => {
      waitingForCharacters = true;
    }, false);
  }
  
  public void OnTriggerStay(Collider other) {
    if (other.gameObject.name == "Conway") {
      haveConway = true;
    }
    
    if (other.gameObject.name == "Shannon") {
      haveShannon = true;
    }
    
    if (other.gameObject.name == "Doolittle") {
      haveDoolittle = true;
    }
  }

  public void OnTriggerExit(Collider other) {
    if (other.gameObject.name == "Doolittle") {
      if (haveConway && haveShannon) {
        if (DistilleryHardhat.wearingThem) {
          EventManager.TriggerEvent("take-off-hardhats");
        }
        else {
          EventManager.TriggerEvent("put-on-hardhats");
        }
      }
    }
  }
  
  void Update() {
    if (waitingForCharacters) {
      if (haveConway && haveShannon && haveDoolittle) {
        EventManager.TriggerEvent("storage-has-all-characters");
        waitingForCharacters = false;
      }
    }
  }
  
  /// <summary>
  /// Flags are cleared before this step's trigger callbacks, so they reflect only the current
  /// overlap.
  /// </summary>
  public void FixedUpdate() {
    haveConway = false;
    haveShannon = false;
    haveDoolittle = false;
  }
}
