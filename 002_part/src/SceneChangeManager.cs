/*
 * Performs scene changes. TravelToScene records titles and the destination in
 * GlobalPersistentState and goes through TitleScene; LoadOverworld and LoadUnderworld save the
 * destination and go straight there. LoadScene hides the cursor, disables the pause menu and
 * suppresses actors, then fades camera and audio where present and loads after fadeOutTime. Quit
 * and LoadEndScreen run a fixed 12-second sequence that ends in exit or the act's ending scene.
 */
using UnityEngine;
using System;

// A singleton that enables scene switches. Also manages audio transitions.
public class SceneChangeManager : MonoBehaviour {

    public static SceneChangeManager main;

    // Set to false for the first scene of the game, so the camera doesn't immediately fade in.
    public bool fadeIn = true;

    public float fadeOutTime = 2.0f;
    public float fadeInTime = 0.1f;

    public void Awake()
    {
        // The first instance stays registered; later ones never replace it.
        if (main == null)
        {
            main = this;
        }
    }

    public void Start()
    {
        // The camera fades in only when fadeIn is set and the main camera has a CameraFader.
        if (fadeIn && Camera.main.GetComponent<CameraFader>() != null)
        {
            StartCoroutine(Camera.main.GetComponent<CameraFader>().FadeIn(fadeInTime));
        }
        
        // The audio fade-in starts whenever an AudioManager exists, regardless of fadeIn.
        if (AudioManager.main)
            StartCoroutine(AudioManager.FadeInListener(0.0f));
    }

    public void TravelToScene(string destinationSceneName, bool incrementSceneNumber = true, bool showTitles = true, bool saveSceneName = true)
    {
        // Incrementing before the titles are built makes GetSceneNumberText show the new number.
        // This happens even if the title check below then throws.
        if (incrementSceneNumber)
            GameStateManager.main.SetGameVar("scene-number", "" + (GameStateManager.main.GetGameVar("scene-number").ToInteger() + 1));

        GlobalPersistentState state = GlobalPersistentState.Get();

        if (showTitles)
        {
            // Titles require an entry in sceneNameMap; with showTitles false, any scene name is
            // accepted.
            if (!GameStateManager.main.sceneNameMap.ContainsKey(destinationSceneName))
                throw new Exception("No title info for scene '" + destinationSceneName + "' in GameStateManager.main.sceneNameMap");

            state.headingText = GameStateManager.main.GetSceneNumberText();
            state.subHeadingText = GameStateManager.main.GetSceneTitleForLevelName(destinationSceneName);
        }

        // Stored on the persistent object, which survives the load of TitleScene.
        state.sceneNameToLoad = destinationSceneName;
        state.showTitles = showTitles;


        if (saveSceneName)
        {
            // The destination is recorded before Save, so the file written names the scene being
            // entered.
            GameStateManager.main.SetGameVar("current-scene-name", destinationSceneName);
            GameStateManager.main.Save();
        }

        this.LoadScene("TitleScene");
    }

    public void LoadOverworld()
    {
        // Skips scene numbering and titles, and loads the overworld directly after saving it as
        // the current scene.
        GameStateManager.main.SetGameVar("current-scene-name", GameStateManager.main.currentActData.overworldSceneName);
        GameStateManager.main.Save();

        this.LoadScene(GameStateManager.main.currentActData.overworldSceneName);
    }

    public void LoadUnderworld()
    {
        // In LoadActData only ActTwo and ActThree set underworldSceneName.
        GameStateManager.main.SetGameVar("current-scene-name", GameStateManager.main.currentActData.underworldSceneName);
        GameStateManager.main.Save();

        this.LoadScene(GameStateManager.main.currentActData.underworldSceneName);
    }   

    public void LoadScene(string sceneName)
    {
        InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
        if (PauseMenu.main)
            PauseMenu.main.enabled = false;
        Actor.suppressAll = true;

		// Becomes true if any fade is started; the load then waits for fadeOutTime.
		bool async = false;
		
		if (Camera.main.GetComponent<CameraFader>() != null)
		{
			StartCoroutine(Camera.main.GetComponent<CameraFader>().FadeOut(fadeOutTime));
			async = true;
		}

        if (AudioManager.main != null)
        {
            StartCoroutine(AudioManager.FadeOutListener(1));
			async = true;
        }

		
		if (async)
		{
			// Need to not load the scene until the trail of primitives fades out completely, or we get a weird cut-off mesh object
			StartCoroutine(TimeUtils.Delay(delegate() {
                Actor.suppressAll = false;
				Application.LoadLevel(sceneName);
			},fadeOutTime));
		}
		else
		{
            Actor.suppressAll = false;
            Application.LoadLevel(sceneName);
		}
		
    }

    public void Quit()
    {
        // Unlike LoadScene, this assumes PauseMenu.main, a CameraFader on the main camera and an
        // AudioManager are present. The camera fades now, audio starts fading after 3 seconds, and
        // the application quits after 12.
        InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
        PauseMenu.main.enabled = false;
        Actor.suppressAll = true;

        StartCoroutine(Camera.main.GetComponent<CameraFader>().FadeOut(fadeOutTime));
        StartCoroutine(TimeUtils.Delay(delegate() {
                StartCoroutine(AudioManager.FadeOutListener(5));
            }, 3));
        StartCoroutine(TimeUtils.Delay(delegate() {
            Application.Quit();
        }, 12));
    }

    public void LoadEndScreen()
    {
        // Uses the same 12-second timeline as Quit, then loads the current act's endingSceneName,
        // which LoadActData sets only for ActOne, ActTwo and ActThree.
        InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
        PauseMenu.main.enabled = false;
        Actor.suppressAll = true;

        StartCoroutine(Camera.main.GetComponent<CameraFader>().FadeOut(fadeOutTime));
        StartCoroutine(TimeUtils.Delay(delegate() {
                StartCoroutine(AudioManager.FadeOutListener(5));
            }, 3));
        StartCoroutine(TimeUtils.Delay(delegate() {
            Application.LoadLevel(GameStateManager.main.currentActData.endingSceneName);
        }, 12));
    }
}
