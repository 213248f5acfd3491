using UnityEngine;

/*
 * Handles the position of the sprites in the storage scene at different times.
 */
public class StorageCutscene : MonoBehaviour {

  public CharacterManager shannon;
  public CharacterManager conway;
  
  public StorageLighting lightingControl;

  public Transform recordsPosition;
  public Transform returnPosition;
  public Transform conwayAfterCollapsePosition;
  public Transform shannonAfterCollapsePosition;

  public GameObject janitorInChurch;
  public GameObject janitorByConway;

  public TextAsset collapseConversation;

  private void Start() {
    EventManager.AddEventListener("shannon-go-to-records", OnShannonLeave);
    EventManager.AddEventListener("shannon-come-back", OnShannonReturn);

    EventManager.AddEventListener("janitor-conversation-end", OnConversationEnd);
    EventManager.AddEventListener("conway-collapses", OnConwayCollapse);
    EventManager.AddEventListener("end-flashback", OnEndFlashback);
    EventManager.AddEventListener("end-collapse-conversation", OnEndCollapseConversation);
  }

  private void OnShannonLeave() {
    this.shannon.ClearFollow();
    this.shannon.MoveTo(this.recordsPosition);
  }

  private void OnShannonReturn() {
    // The move is cleared before the snap so Shannon does not keep walking to the records.
    this.shannon.ClearMove();
    this.shannon.SnapTo(this.returnPosition, true);
  }

  private void OnConversationEnd() {
    this.shannon.Follow(this.conway);
  }

  private void OnConwayCollapse() {
    this.lightingControl.LightsOff();//especially on OS x for some reason the directional light will be obscured otherwise.  Just turn all lights off.
    Actor.suppressAll = true;
    Marker.main.Lock();
		
		EventManager.TriggerEvent("disable-cursor");
		EventManager.TriggerEvent("disable-save");

    // Input stays locked for 12 seconds before the collapse conversation starts.
    StartCoroutine(TimeUtils.Delay(delegate() {
			EventManager.TriggerEvent("enable-cursor");
      DialogManager.LoadAndStartConversation(this.collapseConversation, new Vector3(0.5f, 0.5f, 0f), 0, true, false);
    }, 12f));
  }

  //these all have to choose between using the Set Position node in the editor or me forcing them to go here.
  private void OnEndFlashback() {
    this.janitorInChurch.SetActive(false);
    this.janitorByConway.SetActive(true);

    //force snap
    this.shannon.ClearMove();
    this.shannon.ClearFollow();
    this.shannon.SnapTo(this.shannonAfterCollapsePosition, true);

    //force snap
    this.conway.ClearMove();
    this.conway.SnapTo(this.conwayAfterCollapsePosition, true);

    this.lightingControl.LightsOn();
  }

  private void OnEndCollapseConversation() {
    // Waits two seconds, then saves the underworld scene as current and loads it.
    StartCoroutine(TimeUtils.Delay(delegate() {
      GameStateManager.main.SetGameVar("current-scene-name", GameStateManager.main.currentActData.underworldSceneName);
      GameStateManager.main.Save();
      SceneChangeManager.main.LoadUnderworld();
    }, 2f));
  }
}
