/*
 * Draws an immediate-mode act selection menu and sends the player into the chosen act. Awake
 * builds the two text styles from the inspector font and texture. Start loads or creates the save
 * outside the editor, shows the system cursor and raises the "disable-save" event. OnGUI redraws
 * the menu on every GUI pass while showGUI is set, and ShowActOptions uses each act's started and
 * finished conditions to choose which buttons appear. Each button action sets the current act,
 * moves to a scene, hides the cursor and clears showGUI so the menu stops drawing.
 */
using UnityEngine;
using System;

public class SelectActInterface : MonoBehaviour {

  public Font font;
  public Texture2D transparentTexture;
  private GUIStyle titleStyle;
  private GUIStyle optionStyle;

  /// <summary>
  /// Cleared by every menu action, so no more buttons are drawn or clicked while the scene change
  /// runs.
  /// </summary>
  private bool showGUI = true;

  void Awake () {
    optionStyle = new GUIStyle();
    optionStyle.font = font;
    optionStyle.alignment = TextAnchor.MiddleCenter;
    optionStyle.normal = new GUIStyleState();
    // Option text colour at rest; the hover state changes only the colour and keeps the same
    // transparent background.
    optionStyle.normal.textColor = new Color(222/255f, 170/255f, 69/255f, 1); 
    optionStyle.normal.background = transparentTexture;
    optionStyle.hover = new GUIStyleState();
    optionStyle.hover.textColor = new Color(0f, 1f, 135/255f, 1f); 
    optionStyle.hover.background = transparentTexture;

    titleStyle = new GUIStyle();
    titleStyle.font = font;
    titleStyle.alignment = TextAnchor.MiddleCenter;
    titleStyle.normal = new GUIStyleState();
    titleStyle.normal.textColor = new Color(1, 1, 1, 1); 
    titleStyle.normal.background = transparentTexture;
  }

  void Start () {
    if (!Application.isEditor) {
      SaveGame.LoadOrCreateSaveGame();
    }
    InputManager.main.CurrentMouseState.CursorState = MouseCursorState.SystemCursor;
    PauseMenu.main.defaultCursorState = MouseCursorState.SystemCursor;
    EventManager.TriggerEvent("disable-save");
  }

  void OnGUI() {
    if (!showGUI) {
      return;
    }
    // The area starts 128 pixels down and is 128 pixels shorter than the screen, so it ends at the
    // bottom edge; on a 1080-pixel screen it is 952 high.
    int customTop = 128;
    GUILayout.BeginArea(new Rect(
        0, customTop, Screen.width, Screen.height - customTop));
    GUILayout.BeginVertical();

    GUILayout.Label("Kentucky Route Zero", titleStyle);
    // Empty labels act as vertical spacers between menu sections.
    GUILayout.Label(string.Empty, titleStyle);
    GUILayout.Label(string.Empty, titleStyle);

    ShowActOptions(GameStateManager.main.allActData[GameStateManager.Act.ActOne]);
    GUILayout.Label(string.Empty, titleStyle);
    ShowActOptions(GameStateManager.main.allActData[GameStateManager.Act.ActTwo]);
    GUILayout.Label(string.Empty, titleStyle);
    ShowActOptions(GameStateManager.main.allActData[GameStateManager.Act.ActThree]);
    GUILayout.Label(string.Empty, titleStyle);
    GUILayout.Label(string.Empty, titleStyle);

    DisplayOption("Quit", () => {
      showGUI = false;
      Application.Quit();
    });

    GUILayout.EndVertical();
    GUILayout.EndArea();
  }

  private void DisplayOption(string text, Action action) {
    // GUILayout.Button returns true only on the GUI pass that handles the click, so the action
    // runs once per click.
    if (GUILayout.Button(text, optionStyle)) {       
      action.Invoke();
    }  
  }

  private void ShowActOptions(ActData act) {
    // Condition keys take the form "<actName>:act-<actName>-started", so for actName "a" the key
    // is "a:act-a-started". A started act offers Restart, and also Continue while it is not
    // finished.
    if (GameStateManager.main.CheckCondition(act.actName + ":act-" + act.actName + "-started")) {
      DisplayOption("Restart " + act.verboseActName, () => {
        GameStateManager.main.currentActData = act;
        // Restart clears this act's saved data and saves before going to the act's first scene.
        GlobalPersistentState.Get().saveGame.ResetSaveDataForAct(act.actName);
        GameStateManager.main.Save();
        SceneChangeManager.main.TravelToScene(act.firstSceneName, false, act.showInitialTitles, true);
        InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
        PauseMenu.main.defaultCursorState = MouseCursorState.SystemCursor;
        this.showGUI = false;
      });
      if (!GameStateManager.main.CheckCondition(act.actName + ":act-" + act.actName + "-finished")) {
        DisplayOption("Continue " + act.verboseActName, () => {
          GameStateManager.main.currentActData = act;
          string sceneName = GameStateManager.main.GetGameVar(act.actName + ":current-scene-name").ToString();
          string overworldSceneName = act.overworldSceneName;
          string underworldSceneName = act.underworldSceneName;
          // A saved overworld or underworld scene name is loaded directly. Any other name goes
          // through TravelToScene, which skips the intro text when the name is a key in
          // sceneNameMap.
          if (sceneName == overworldSceneName) {
            SceneChangeManager.main.LoadScene(overworldSceneName);
          }
          else if (sceneName == underworldSceneName) {
            SceneChangeManager.main.LoadScene(underworldSceneName);
          } else {
            bool skipIntroText = GameStateManager.main.sceneNameMap.ContainsKey(sceneName);
            SceneChangeManager.main.TravelToScene(sceneName, false, skipIntroText, false);
          }
          InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
          PauseMenu.main.defaultCursorState = MouseCursorState.SystemCursor;
          this.showGUI = false;
        });
      }
    } else {
      // An act that has not been started offers only Start, which also resets and saves the act's
      // data.
      DisplayOption("Start " + act.verboseActName, () => {
        GameStateManager.main.currentActData = act;
        InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
        GlobalPersistentState.Get().saveGame.ResetSaveDataForAct(act.actName);
        GameStateManager.main.Save();
        PauseMenu.main.defaultCursorState = MouseCursorState.SystemCursor;
        SceneChangeManager.main.TravelToScene(act.firstSceneName, false, act.showInitialTitles, true);
        this.showGUI = false;
      });
    }
  }
}
