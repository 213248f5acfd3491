using UnityEngine;

public class DistilleryReturnShuttleTriggerZone : MonoBehaviour {
  [System.NonSerialized]
  [HideInInspector]
  public bool haveShuttle = false;
  
  public Transform homePosition;
  public Transform homeObstacle;
  
  public Actor returnActor;
  
  public static DistilleryReturnShuttleTriggerZone main;
  
  bool shuttleLeft = false;
  
  bool setShuttleReturnStatus = false;

  void Awake() {
    // The last instance to wake replaces main.
    main = this;
  }

  void Start() {
    // initially disable this automagically
    homeObstacle.gameObject.SetActive(false);
    
    EventManager.AddEventListener("park-shuttle", OnParkShuttle, false);
    EventManager.AddEventListener("shuttle-passengers-mounted", OnMountShuttle, false);
    EventManager.AddEventListener("dismount-shuttle", OnDismountShuttle, false);
  }

  void OnTriggerStay(Collider other) {
    if (other.gameObject.name == "DistilleryShuttle") {
      haveShuttle = true;
    }
  }
  
  void FixedUpdate() {
    haveShuttle = false;
  }
  
  void OnParkShuttle() {
    returnActor.suppress = true;
    
    // disable obstacle
    homeObstacle.gameObject.SetActive(false);
    
    // configure the shuttle
    DistilleryShuttle.main.maxSpeed = 4;
    DistilleryShuttle.main.ignoreClearance = true;
    DistilleryShuttle.main.SetTarget(homePosition.position);
  }
  
  public void OnMountShuttle() {
    // enable the home obstacle so the shuttle can't back up into the area again
    homeObstacle.gameObject.SetActive(true);
  }
  
  public void OnDismountShuttle() {
    // we're closing off the area so disable this
    homeObstacle.gameObject.SetActive(false);
  }
  
  /// <summary>
  /// Leaving the home area restores speed 8, clearance checks and headlights, and closes the area
  /// behind the shuttle.
  /// </summary>
  public void OnTriggerExit(Collider other) {
    if (other.gameObject.name == "DistilleryShuttle") {
      returnActor.suppress = false;
      
      // enable the home obstacle
      homeObstacle.gameObject.SetActive(true);
      
      // configure the shuttle
      DistilleryShuttle.main.maxSpeed = 8;
      DistilleryShuttle.main.ignoreClearance = false;
      DistilleryShuttle.main.enableHeadlights = true;
    }
  }
}
