/*
 * Action that runs the farm to endTime while the player tunes the TV; it exists only under the
 * shannon-companion condition. OnActionStart hides the cursor, calls SetTime(endTime), raises the
 * tunetv and disable-save events, records the marquez-farm-tunetv game var and shows the tuning
 * light. Update watches MarquezFarm.main.time. At 0.75 it places Conway at the TV and swaps
 * Shannon's companion for the tuning figure. Near endTime it restores the cursor and releases.
 * OnActionEnd locks the marker and starts the tune-TV dialog.
 */
using UnityEngine;

public class MarquezFarmTuneTvAction : ActorAction
{
    public float startTime;
    public float endTime;
    public Transform conwayTvPosition;
    public CharacterCompanion shannonCompanion;
    public Transform shannonTuning;
    public Light shannonTuningLight;
    public TextAsset tuneTvDialog;
    public Transform tuneTvDialogPosition;
    public int tuneTvDialogLineCount;
    protected bool passedThreshold;
    protected bool transitionEnabled;
    protected float lightIntensity;

    public void Start()
    {
        // Deactivating does not stop this method, so the tuning objects are hidden and the light's
        // intensity stored either way.
        if (!GameStateManager.main.CheckCondition("shannon-companion"))
        {
            base.gameObject.SetActive(false);
        }
        shannonTuning.gameObject.SetActive(false);
        shannonTuningLight.gameObject.SetActive(false);
        // The configured intensity is saved before the light is set to 0.
        lightIntensity = shannonTuningLight.intensity;
        shannonTuningLight.intensity = 0f;
    }

    public override void OnActionStart()
    {
        Cursor.main.EnterScreenSpace();
        InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
        PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
        MarquezFarm.main.SetTime(endTime);
        EventManager.TriggerEvent("marquez-farm-tunetv");
        EventManager.TriggerEvent("disable-save");
        GameStateManager.main.SetGameVar("marquez-farm-tunetv", "true");
        transitionEnabled = true;
        shannonTuningLight.gameObject.SetActive(true);
    }

    public override void Update()
    {
        base.Update();
        if (!transitionEnabled)
        {
            return;
        }
        if (MarquezFarm.main.time >= 0.75f && !passedThreshold)
        {
            // The agent is turned off around the teleport and turned back on after it.
            MarquezFarmConway.main.agent.enabled = false;
            MarquezFarmConway.main.transform.position = conwayTvPosition.position;
            MarquezFarmConway.main.transform.rotation = conwayTvPosition.rotation;
            MarquezFarmConway.main.agent.enabled = true;
            shannonCompanion.gameObject.SetActive(false);
            shannonTuning.gameObject.SetActive(true);
            // passedThreshold makes the Conway move and the Shannon swap happen once.
            passedThreshold = true;
        }
        // The 0.01 tolerance lets release fire even if time stops just short of endTime.
        if (MarquezFarm.main.time >= endTime - 0.01f)
        {
            InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
            PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
            transitionEnabled = false;
            Release();
        }
    }

    public override void OnActionEnd()
    {
        Marker.main.Lock();
        DialogManager.LoadAndStartConversation(tuneTvDialog, tuneTvDialogPosition.position, tuneTvDialogLineCount, false, false);
    }
}
