using UnityEngine;

/*
 * Every time the truck passes the road name triger area, this script checks (within which collider(s) it lies)
 * and updates the name next to the truck in the top right corner.
 */
public class OverworldRoadTitleTrigger : MonoBehaviour {

  public string roadName = string.Empty;

  public OverworldBackgroundSound backgroundSound = OverworldBackgroundSound.CountryRoad;

  /// <summary>
  /// With no name set, one is built from the object name: "Collider_Main_St" becomes "Main St".
  /// </summary>
  void Awake() {
    if(roadName == string.Empty) {
      roadName = this.gameObject.name.Replace("Collider_", string.Empty).Replace("_", " ");
    }
  }

  /// <summary>
  /// Runs every frame while the truck is inside, so the title and road sound are set again even
  /// after an overlapping area is left.
  /// </summary>
  void OnTriggerStay(Collider other) {
    if(other.tag == "Player") {
      OverworldLabel.main.PushTitle(roadName);

      if(backgroundSound == OverworldBackgroundSound.BusyHighway) {
        EventManager.TriggerEvent("overworld-busy-highway");
      } else if(backgroundSound == OverworldBackgroundSound.CountryRoad) {
        EventManager.TriggerEvent("overworld-country-road");
      }

    }
  }

  void OnTriggerExit(Collider other) {
    if(other.tag == "Player") {
      OverworldLabel.main.PopTitle(roadName);
    }
  }

}
