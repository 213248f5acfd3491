/*
 * Breaks the truck down once it has driven a set distance in this scene. DoBreakdown locks input,
 * plays a sound, and after two seconds stops the truck and starts the breakdown conversation. When
 * that conversation's end event fires, the truck position is stored as a game variable and the
 * Breakdown scene loads. The breakdown-happened condition disables the whole sequence.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

/*
 * When the truck drives a certain ways out of Wellsville in level 1 of act 2, it breaks down, and Paul and Crozier must walk back to town.
 */
public class OverworldTreeEvent : MonoBehaviour {

  public AudioClip breakdownSound;
  public Transform truck;
  
  /// <summary>
  /// Measured by the truck's relativeOdometer, which starts at zero with each truck component
  /// rather than being loaded from the save.
  /// </summary>
  public float travelDistance = 15f;

  public TextAsset breakdownConversation;

  private bool run = true;

  void Start() {
    if(GameStateManager.main.CheckCondition("breakdown-happened")) {
      this.run = false;
    }

    EventManager.AddEventListener("end-breakdown-conversation", delegate() {
      StartCoroutine(OnEndBreakdownConversation());
    });
  }

  void Update() {
    if(!run) {
      return;
    }

    // The Q key triggers the breakdown at once. Clearing run stops the coroutine from starting
    // again on later frames.
    if(OverworldTruck.main.relativeOdometer > travelDistance || Input.GetKeyDown(KeyCode.Q)) {
      StartCoroutine(DoBreakdown());
      run = false;
    }

  }

  IEnumerator DoBreakdown() {

    EventManager.TriggerEvent("actor-lock");
  	Marker.main.Lock();
    Actor.suppressAll = true;

    AudioManager.PlayClip(breakdownSound, false, 1f);

    yield return new WaitForSeconds(2f);
    OverworldTruck.main.agent.Stop();
    DialogManager.LoadAndStartConversation(this.breakdownConversation, new Vector3(0.5f, 0.75f, 0f));

  }
  
  IEnumerator OnEndBreakdownConversation() {
    
    EventManager.TriggerEvent("disable-cursor");

    yield return new WaitForSeconds(1f);

    GameStateManager.main.SetGameVar("overworld-location", "breakdown");
    
    // Invariant culture keeps '.' as the decimal mark, so commas only separate the fields.
    // Produces "|x,y,z".
    string stringPositionValue = string.Format(CultureInfo.InvariantCulture, "|{0},{1},{2}", truck.position.x, truck.position.y, truck.position.z);
    GameStateManager.main.SetGameVar("breakdown-position", stringPositionValue);
    
    SceneChangeManager.main.TravelToScene("Breakdown", true, true, true);
  }
}
