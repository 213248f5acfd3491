using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Stages the graveyard meeting. Which arrival-conversation handler is registered depends on
/// whether the graveyard was already completed when the scene started.
/// </summary>
public class DistilleryGraveyard : MonoBehaviour {
  // characters
  public CharacterManager junebug;
  public CharacterManager ezra;
  public CharacterManager conway;
  public CharacterManager shannon;
  // target positions
  public Transform conwayChurchInteriorTargetPosition;
  public Transform shannonChurchInteriorTargetPosition;
  public Transform conwayChurchExteriorTargetPosition;
  public Transform shannonChurchExteriorTargetPosition;
  public Transform junebugTargetPosition;
  public Transform ezraTargetPosition;
  public Transform shannonArrivalPosition;
  public Transform conwayArrivalPosition;
  // conversations
  public TextAsset arrivalConversation;
  public TextAsset conwayAndShannonReturnConversation;

  public System.Collections.Generic.List<Transform> graves;
  Transform ezraCurrentGrave;

  public CameraActor shannonActor;

  protected bool moved = false;

  void Start() {
    // This is checked once in Start, so a condition change later in the scene does not swap the
    // handler.
    if (GameStateManager.main.CheckCondition("distillery-completed-graveyard")) {
      EventManager.AddEventListener("end-arrival-conversation", OnEndArrivalConversationSecond, false);
    } else {
      EventManager.AddEventListener("end-arrival-conversation", OnEndArrivalConversationFirst, false);
    }
    EventManager.AddEventListener("end-return-conversation", OnEndReturnConversation, false);
    EventManager.AddEventListener("conway-and-shannon-return", OnConwayAndShannonReturn, false);
  }

  void OnTriggerExit(Collider other) {
    // The moved flag makes the sequence run only once per scene load. It is set before the first
    // yield, so a second exit in the same frame cannot start it again.
    if (other.gameObject.tag == "Player" && !moved) {
      StartCoroutine(MoveEveryoneForGraveyardConversation());
    }
  }
  
  IEnumerator MoveEveryoneForGraveyardConversation() {
    Marker.main.Lock();
    EventManager.TriggerEvent("disable-cursor");
    moved = true;
    
    // move characters
    junebug.MoveTo(junebugTargetPosition);
    shannon.ClearFollow();
    shannon.MoveTo(shannonArrivalPosition);
    conway.MoveTo(conwayArrivalPosition);
    
    // wait for a bit
    yield return new WaitForSeconds(2.0f);
    
    // move ezra onto the map and start the conversation
    ezra.MoveTo(ezraTargetPosition, ArrivalConversation);
  }
  
  void ArrivalConversation() {
    // enable cursor
    EventManager.TriggerEvent("enable-cursor");
    // start the conversation
    DialogManager.LoadAndStartConversation(arrivalConversation, DialogManager.main.defaultScreenSpacePosition, 0, true);
  }
  
  // called when the arrival conversation completes, first time
  void OnEndArrivalConversationFirst() {
    // shannon gets respawned in scene change, untag both shannon and conway to cause ezra to follow
    shannon.gameObject.tag = conway.gameObject.tag = "Untagged";
    // Ezra becomes the player by tag. The camera actor and the marker are pointed at him so the
    // follow logic tracks the new player.
    ezra.gameObject.tag = "Player";
    shannonActor.followerCollider = ezra.collider;
    Marker.main.follower = ezra.agent;
    
    // unlock navigation
    Marker.main.Unlock(false);
    
    // change camera
    EventManager.TriggerEvent("switch-player");
    
    // make conway go into the church
    conway.ClearMove();
    conway.ClearFollow();
    conway.MoveTo(conwayChurchInteriorTargetPosition);

    // make shannon go into the church
    shannon.ClearMove();
    shannon.ClearFollow();
    shannon.MoveTo(shannonChurchInteriorTargetPosition);
    
    // mark that they've left the graveyard and set all actors dirty
    StartCoroutine(TimeUtils.Delay(() => {
      GameStateManager.main.SetGameVar("distillery-conway-and-shannon-left", "true");
      EventManager.TriggerEvent("set-all-actors-dirty");
    }, 2.0f));
  }

  // called when the arrival conversation completes, second time (after graveyard completion)
  void OnEndArrivalConversationSecond() {
    // shannon follows conway again
    shannon.Follow(conway);
    
    // unlock navigation
    Marker.main.Unlock(false);
    
    // enable return trigger
    EventManager.TriggerEvent("unlock-interior-trigger");
    
    // mark that the second conversation is over
    GameStateManager.main.SetGameVar("distillery-completed-second-graveyard-conversation", "true");
    EventManager.TriggerEvent("set-all-actors-dirty");
    
    // if the grave has been seen, start wandering ezra
    if (GameStateManager.main.CheckCondition("distillery-saw-grave-1")) {
      EzraExplore();
    }
  }
  
  // called when conway and shannon return to the graveyard
  void OnConwayAndShannonReturn() {
    // make shannon follow conway
    shannon.Follow(conway);
    
    // lock navigation
    Marker.main.Lock();

    // send conway outside
    conway.MoveTo(conwayChurchExteriorTargetPosition);
    shannon.MoveTo(shannonChurchExteriorTargetPosition, () => {
      // begin the conversation
      DialogManager.LoadAndStartConversation(conwayAndShannonReturnConversation, DialogManager.main.defaultScreenSpacePosition);
    });
  }

  // called when the graveyard return conversation completes
  void OnEndReturnConversation() {
    // make shannon follow conway
    shannon.Follow(conway);
    
    // lock navigation
    Marker.main.Lock();
    
    // fade out cursor
    EventManager.TriggerEvent("disable-cursor");
    
    // travel
    SceneChangeManager.main.TravelToScene("Hotmk", true, true);
  }
  
  /// <summary>
  /// Picks a grave different from the current one whenever more than one exists. With a single
  /// grave it keeps that grave after the first pick. It walks there, waits 3 s and repeats without
  /// end.
  /// </summary>
  void EzraExplore() {
    Transform grave = ezraCurrentGrave;
    // When ezraCurrentGrave is null the loop runs at least once, even with a single grave.
    while (grave == ezraCurrentGrave && (graves.Count > 1 || grave == null)) {
      grave = graves[UnityEngine.Random.Range(0, graves.Count)];
    }
    ezraCurrentGrave = grave;
    
    // ClearMove drops any pending move and its callback, so only one wander chain drives ezra.
    ezra.ClearMove();
    ezra.MoveTo(grave.transform, () => {
      StartCoroutine(TimeUtils.Delay(() => {
        EzraExplore();
      }, 3.0f));
    });
  }
}
