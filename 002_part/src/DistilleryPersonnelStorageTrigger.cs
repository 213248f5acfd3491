using UnityEngine;

public class DistilleryPersonnelStorageTrigger : MonoBehaviour {
  public TextAsset conversation;
  public TextAsset returnConversation;
  
  public Transform doolittle;
  
  public bool debugSkip = false;
  
  private void OnTriggerEnter(Collider other) {
    if (debugSkip) {
      return;
    }
    
    if (other.gameObject.tag == "Player") {
      // The first visit starts the hardhat conversation. A later visit, after the tour and before
      // returning the hats, starts the return conversation.
      if (GameStateManager.main.CheckCondition("!distillery-saw-storage")) {
        StartGetHardhatsConversation();
      }
      else if (GameStateManager.main.CheckCondition("!distillery-returned-hardhats+distillery-tour-completed")) {
        StartReturnHardhatsConversation();
      }
    }
  }
  
  private void StartGetHardhatsConversation() {
    // turn off all actors
    Actor.suppressAll = true;
  
    // lock navigation
    Marker.main.Lock();
    
    // disable blocking triggers
    EventManager.TriggerEvent("disable-tour-blocking");
    
    // send out event to make actors idle (just Doolittle)
    EventManager.TriggerEvent("actor-start-conversation");
    
    // start conversation
    DialogManager.LoadAndStartConversation(conversation, DialogManager.main.defaultScreenSpacePosition);
  }
  
  private void StartReturnHardhatsConversation() {
    // turn off all actors
    Actor.suppressAll = true;
  
    // lock navigation
    Marker.main.Lock();
  
    // unblock the doolittle tour early
    EventManager.TriggerEvent("return-hardhats");
    
    // disable blocking triggers
    EventManager.TriggerEvent("disable-tour-blocking");
    
    // send out event to make actors idle (just Doolittle)
    EventManager.TriggerEvent("actor-start-conversation");
    
    // start conversation
    DialogManager.LoadAndStartConversation(returnConversation, DialogManager.main.defaultScreenSpacePosition);
  }
}
