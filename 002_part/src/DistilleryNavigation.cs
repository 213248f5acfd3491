using UnityEngine;

/// <summary>
/// Switches between ground marker navigation while on the shuttle and control-panel triggers when
/// off it.
/// </summary>
public class DistilleryNavigation : MonoBehaviour {
  public static DistilleryNavigation main;
  
  public MarkerTrigger groundMarkerTrigger;
  public MarkerTrigger[] controlMarkerTriggers;
  public MarkerTrigger mashingCatwalkTrigger;
  public MarkerTrigger graveyardInteriorTrigger;
  public MarkerTrigger graveyardExteriorTrigger;
  
  protected bool shuttleMounted = false;
  
  public void Awake() {
    if (!main) {
      main = this;
    }
  }

  public void Start() {
    Cursor.main.mask = -8197;
    
    EventManager.AddEventListener("mount-shuttle", OnMountShuttle, false);
    EventManager.AddEventListener("dismount-shuttle", OnDismountShuttle, false);
    
    EventManager.AddEventListener("unlock-interior-trigger", () => {
      graveyardInteriorTrigger.enabled = true;
    }, false);

    // disable ground marker trigger
    groundMarkerTrigger.enabled = false;
    
    // disable the interior trigger until the conversation completes for the first time
    if (!GameStateManager.main.CheckCondition("distillery-met-doolittle")) {
      graveyardInteriorTrigger.enabled = false;
    }
  }

  public void OnMountShuttle() {
    shuttleMounted = true;
    
    // enable ground trigger, disable all control panel triggers
    groundMarkerTrigger.enabled = true;
    foreach (var trigger in controlMarkerTriggers) {
      trigger.gameObject.SetActive(false);
    }
  }
  
  public void OnDismountShuttle() {
    shuttleMounted = false;
    
    // set triggers depending on whether this is a shuttle-only area
    groundMarkerTrigger.enabled = DistilleryShuttle.main.shuttleOnlyArea;
    foreach (var trigger in controlMarkerTriggers) {
      trigger.gameObject.SetActive(!DistilleryShuttle.main.shuttleOnlyArea);
    }
  }
}
