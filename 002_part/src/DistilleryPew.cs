/*
 * Drives a pew that carries Conway and Shannon between elevation 0 and surfaceElevation. Public
 * methods only broadcast events, and the handlers registered in Start do the work. Collecting
 * passengers seats both characters, with Shannon two seconds later, and parents them to the pew.
 * Dispatch moves only once both are seated. Update accelerates the elevation toward its target,
 * crossfades the inside and outside sounds, and on arrival restores the cursor and actors, raises
 * the stop events and unloads the sounds.
 */
using UnityEngine;

public class DistilleryPew : MonoBehaviour {
  public static DistilleryPew main;
  
  public Actor pewActor;

  public CharacterManager conway;
  public CharacterManager shannon;
  
  public Transform pew;
  public Transform conwayStand;
  public Transform shannonStand;
  public Transform cursorPosition;
  
  public float surfaceElevation;
  
  [HideInInspector]
  public float elevation = 0.0f;
  [HideInInspector]
  public bool moving = false;
  [HideInInspector]
  public float elevationVelocity = 0.0f;
  protected float elevationTarget = 0.0f;
  
  protected bool haveConway = false;
  protected bool haveShannon = false;
  
  protected PlayingAudioEventClip insideSound;
  protected PlayingAudioEventClip outsideSound;
  
  public bool debugAutostart = false;
  
  /// <summary>
  /// Exact comparison: true only when elevation equals surfaceElevation, as SnapToTop sets it.
  /// </summary>
  public bool atTop {
    get {
      return elevation == surfaceElevation;
    }
  }
  
  public bool atBottom {
    get {
      return elevation == 0.0f;
    }
  }
  
  /// <summary>
  /// Zero at the bottom and one at the top; e.g. elevation 3 with surfaceElevation 12 gives 0.25.
  /// surfaceElevation must not be zero.
  /// </summary>
  public float elevationNormalized {
    get {
      return elevation / surfaceElevation;
    }
  }
  
  public void Awake() {
    if (!main) {
      main = this;
    }
  }

  public void Start() {
    EventManager.AddEventListener("pew-move-to-top", OnMoveToTop, false);
    EventManager.AddEventListener("pew-move-to-bottom", OnMoveToBottom, false);
    
    EventManager.AddEventListener("pew-collect-passengers", OnCollectPassengers, false);
    EventManager.AddEventListener("pew-release-passengers", OnReleasePassengers, false);
  }
  
  /// <summary>
  /// Must run before a ride starts, because Update sets the volume on both clips while moving.
  /// </summary>
  public void LoadSounds() {
    insideSound = AudioEventManager.main.GetClip("inside");
    outsideSound = AudioEventManager.main.GetClip("outside");
  }
  
  /// <summary>
  /// Removes only one clip: the outside sound when the pew is at the bottom, otherwise the inside
  /// one.
  /// </summary>
  public void UnloadSounds() {
    insideSound = null;
    outsideSound = null;
    
    // remove sounds from the manager
    if (elevationNormalized == 0.0f) {
      AudioEventManager.main.RemoveClip("outside");
    }
    else {
      AudioEventManager.main.RemoveClip("inside");
    }
  }
  
  public void CollectPassengers() {
    EventManager.TriggerEvent("pew-collect-passengers");
  }
  
  public void ReleasePassengers() {
    EventManager.TriggerEvent("pew-release-passengers");
  }

  /// <summary>
  /// The flags are reset first, so OnPassengerSeated fires the seated event only after both
  /// sit-down callbacks have run.
  /// </summary>
  public void OnCollectPassengers() {
    pewActor.suppress = true;
    haveConway = false;
    haveShannon = false;
  
    conway.GetComponent<CharacterSitMovement>().SitDown(conwayStand, () => {
      haveConway = true;
      conway.transform.parent = pew;
      OnPassengerSeated();
    });
    
    // Shannon starts sitting two seconds after Conway.
    StartCoroutine(TimeUtils.Delay(() => {
      shannon.GetComponent<CharacterSitMovement>().SitDown(shannonStand, () => {
        haveShannon = true;
        shannon.transform.parent = pew;
        OnPassengerSeated();
      });
    }, 2.0f));
  }
  
  /// <summary>
  /// Both stand at once; each callback clears its own flag, and the second to finish runs
  /// OnPassengerStanding's cleanup.
  /// </summary>
  public void OnReleasePassengers() {
    conway.GetComponent<CharacterSitMovement>().StandUp(() => {
      haveConway = false;
      conway.transform.parent = null;
      OnPassengerStanding();
    });
    
    shannon.GetComponent<CharacterSitMovement>().StandUp(() => {
      haveShannon = false;
      shannon.transform.parent = null;
      OnPassengerStanding();
    });
  }
  
  protected void OnPassengerSeated() {
    if (haveConway && haveShannon) {
      EventManager.TriggerEvent("pew-passengers-seated");
      
      if (debugAutostart) {
        Dispatch();
      }
    }
  }
  
  protected void OnPassengerStanding() {
    if (!haveConway && !haveShannon) {
      shannon.collider.enabled = false;
      shannon.collider.enabled = true;
    
      pewActor.suppress = false;
      EventManager.TriggerEvent("pew-passengers-standing");
    }
  }
  
  /// <summary>
  /// Does nothing unless both are seated; only an exact bottom elevation sends the pew up, and any
  /// other elevation sends it down.
  /// </summary>
  public void Dispatch() {
    if (haveConway && haveShannon) {
      if (elevation == 0.0f) {
        MoveToTop();
      }
      else {
        MoveToBottom();
      }
    }
  }
  
  public void MoveToBottom() {
    EventManager.TriggerEvent("pew-move-to-bottom");
  }
  
  public void MoveToTop() {
    EventManager.TriggerEvent("pew-move-to-top");
  }
  
  /// <summary>
  /// Suppresses all actors and hides the cursor for the ride; Update restores both on arrival.
  /// </summary>
  public void OnMoveToTop() {
    LoadSounds();
    Actor.suppressAll = true;
    moving = true;
    
    elevationTarget = surfaceElevation;
    
    EventManager.TriggerEvent("disable-cursor");
    EventManager.TriggerEvent("pew-started");
  }
  
  public void OnMoveToBottom() {
    LoadSounds();
    Actor.suppressAll = true;
    moving = true;
    
    elevationTarget = 0.0f;
    
    EventManager.TriggerEvent("disable-cursor");
    EventManager.TriggerEvent("pew-started");
  }
  
  /// <summary>
  /// Setting the target as well keeps Update from pulling the pew back; moving is left unchanged,
  /// so arrival events fire only if a ride is under way.
  /// </summary>
  public void SnapToTop() {
    elevationTarget = elevation = surfaceElevation;
  }
  
  public void SnapToBottom() {
    elevationTarget = elevation = 0.0f;
  }

  public void Update() {
    // Runs every frame, not only while moving, so a snapped or retargeted elevation is always
    // applied to the pew.
    elevation = Maths.AccelerateTowards(elevation, elevationTarget, ref elevationVelocity, 0.5f, 2.0f);

    if (moving) {
      // Eased blend of normalized elevation: the inside volume falls from 1 to 0 as the pew rises,
      // while the outside volume rises to at most 0.25.
      float final = Lerp.EaseInOut(0.0f, 1.0f, elevationNormalized, 0.75f, 0.25f);
      outsideSound.SetVolume(final * 0.25f);
      insideSound.SetVolume(1.0f - final);
    }

    // Arrival needs exact equality with an end, and clearing moving makes each arrival fire only
    // once.
    if (elevation == 0.0f && moving) {
      moving = false;
      
      Cursor.main.position = cursorPosition.position;
      
      EventManager.TriggerEvent("enable-cursor");
      EventManager.TriggerEvent("pew-stopped");
      EventManager.TriggerEvent("pew-reached-bottom");
      Actor.suppressAll = false;
      
      // With debug autostart, the passengers stand up on arrival, just as OnPassengerSeated
      // dispatches them without input.
      if (debugAutostart) {
        ReleasePassengers();
      }
      
      UnloadSounds();
    }
    
    if (elevation == surfaceElevation && moving) {
      moving = false;
      
      Cursor.main.position = cursorPosition.position;
      
      EventManager.TriggerEvent("enable-cursor");
      EventManager.TriggerEvent("pew-stopped");
      EventManager.TriggerEvent("pew-reached-top");
      Actor.suppressAll = false;
      
      if (debugAutostart) {
        ReleasePassengers();
      }
      
      UnloadSounds();
    }
    
    // Only local Y is driven; X and Z keep their placed values.
    Vector3 final2 = pew.localPosition;
    final2.y = elevation;
    pew.localPosition = final2;
  }
}
