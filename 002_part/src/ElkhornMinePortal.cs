/*
 * Stages the mine-portal scene. Start registers handlers for the scene's named events, then either
 * plays the intro conversation or, when the "met-shannon" condition already holds, jumps straight
 * to the arch setup through SkipToArch. The handlers take the two characters, camera blends and
 * Marker through the encounter, the lights-off swap to the PA model, and the collapse that ends in
 * travel to the ElkhornMine scene. Update drives the mist scroll, loudspeaker bounce and rubble
 * shake from the audio level measured by ElkhornMinePortalPASounds. The conwayReady and
 * shannonReady flags are shared by two coroutines, and actors are unsuppressed only once both have
 * finished.
 */
using UnityEngine;
using System.Collections;

public class ElkhornMinePortal : MonoBehaviour {

    public bool debugSkipIntro;
    public Transform rubble;
    public Transform rubbleShake;
    public Transform mist;
    public Transform loudspeaker1;
    public Transform loudspeaker2;
    public CharacterManager conway;
    public CharacterManager shannon;
    public GameObject conwayUsingPA;
    public ElkhornMinePortalLights portalLights;
    public ElkhornMinePortalPASounds portalSounds;
    public ElkhornMinePortalConway elkhornConway;
    public ElkhornMinePortalShannon elkhornShannon;

    public TextAsset introConversation;
    public Transform introConversationPosition;
    public int introConversationDialogLineCount;

    [HideInInspector] public float volume;
    /// <summary>
    /// Base rubble shake amount, added to the volume-driven term in Update.
    /// </summary>
    [HideInInspector] public float rubbleMultiplier;

    protected Noise1 vibrate;
    protected Noise1 rubbleNoise1;
    protected Noise1 rubbleNoise2;
    protected Vector3 rubbleOrigin;
    protected bool conwayReady;
    protected bool shannonReady;

    public void Start() {
        // Two-sample table set to 0 and 1, read at a fast rate in Update to make the loudspeakers
        // pulse.
        vibrate = new Noise1(2);
        vibrate.samples[0] = 0;
        vibrate.samples[1] = 1;
        rubbleNoise1 = new Noise1(16);
        rubbleNoise2 = new Noise1(16);
        // Rest position that the shake offset is added to each frame; it is captured before Update
        // first runs.
        rubbleOrigin = rubbleShake.localPosition;
        rubble.gameObject.SetActive(false);
        conwayUsingPA.SetActive(false);
        // The two call-related handlers are ignored once met-shannon is set, so replaying those
        // events after the intro cannot restart it.
        EventManager.AddEventListener("elkhorn-mine-portal-shannon-ends-call", delegate {
            if (!GameStateManager.main.CheckCondition("met-shannon")) {
                OnShannonEndsCall();
            }
        });
        EventManager.AddEventListener("elkhorn-mine-portal-shannon-pockets-phone", delegate {
            if (!GameStateManager.main.CheckCondition("met-shannon")) {
                OnShannonPocketsPhone();
            }
        });
        EventManager.AddEventListener("elkhorn-mine-portal-met-shannon", delegate {
            OnMetShannon();
        });
        EventManager.AddEventListener("elkhorn-mine-portal-conway-engages-pa", delegate {
            OnConwayEngagesPA();
        });
        EventManager.AddEventListener("elkhorn-mine-portal-shannon-moves-clear", delegate {
            OnShannonMovesClear();
        });
        EventManager.AddEventListener("elkhorn-mine-portal-lights-off", delegate {
            OnShannonTurnOffLights();
        });
        EventManager.AddEventListener("elkhorn-mine-portal-collapse", delegate {
            OnCollapse();
        });
        Marker.main.Lock();
        debugSkipIntro = false;
        // Only a scene where met-shannon already holds skips the intro; otherwise Marker stays
        // locked until OnMetShannon or SkipToArch unlocks it.
        if (GameStateManager.main.CheckCondition("met-shannon") || debugSkipIntro) {
            SkipToArch();
        } else {
            StartCoroutine(IntroCoroutine());
        }
    }

    public void Update() {
        mist.renderer.material.mainTextureOffset = new Vector2(Time.time * .002f, 0);
        // Normalizes the listener RMS so that .2 maps to 1. For example, rms .1 gives volume .5,
        // which scales the loudspeakers' y by at most 1.1 when the vibrate sample is 1.
        volume = portalSounds.rms / .2f;
        Vector3 scale = loudspeaker1.localScale;
        scale.y = 1 + vibrate.Linear(Time.time * 9) * .2f * volume;
        loudspeaker1.localScale = scale;
        scale = loudspeaker2.localScale;
        scale.y = 1 + vibrate.Linear(Time.time * 9) * .2f * volume;
        loudspeaker2.localScale = scale;
        // The shake factor is rubbleMultiplier plus Clamp01(volume*.5 - .05): volume .1 adds 0,
        // volume 1 adds .45, and volume 2.1 or more adds the full 1. The two axes read separate
        // noise tables, and the second is phase-shifted by .333.
        rubbleShake.localPosition = rubbleOrigin + (
            new Vector3(
                rubbleNoise1.Linear(Time.time * 8) * .1f,
                rubbleNoise2.Linear(Time.time * 8 + .333f) * .1f,
                0
            ) 
            * (rubbleMultiplier + Mathf.Clamp01(volume * .5f - .05f))
        );
    }

    public void ShannonCellphoneOn() {
        elkhornShannon.CellphoneOn();
    }

    public void ShannonCellphoneOff() {
        elkhornShannon.CellphoneOff();
    }

    /// <summary>
    /// Puts the scene straight into the post-intro state: both ready flags are true, actors are
    /// unsuppressed, the phone is away, Shannon is snapped to the arch, and Marker is unlocked and
    /// warped to the PA position. The zero-duration blends plus SnapToTarget move the camera with
    /// no transition.
    /// </summary>
    public void SkipToArch() {
        conwayReady = true;
        shannonReady = true;
        Actor.suppressAll = false;
        elkhornShannon.CellphoneOff();
        GameStateManager.main.SetGameVar("met-shannon", "true");
        shannon.SnapTo(Places.t["ShannonArchPosition"]);
        shannon.LookAt(conway.focus);
        conway.agent.DisableLayer(NavMeshLayer.Conditional);
        Marker.main.Unlock();
        Marker.main.Warp(conwayUsingPA.transform);
        CameraRig.main.Blend("Initial", 0, 0);
        CameraRig.main.Blend("Encounter", 0, 0);
        CameraRig.main.transform.Find("Actor").GetComponent<CameraActor>().SnapToTarget();
    }

    public void OnShannonTurnOffLights() {
        StartCoroutine(TurnOffLightsCoroutine());
    }

    /// <summary>
    /// Hides the cursor both now and as the pause menu default, so closing the menu does not bring
    /// the cursor back during the collapse.
    /// </summary>
    public void OnCollapse() {
        InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
        PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
        Actor.suppressAll = true;
        rubble.gameObject.SetActive(true);
        animation.Play("ElkhornMinePortalCollapse");
    }

    public void OnCollapseStart() {
        shannon.SetMobility(1);
        shannon.agent.SetDestination(conwayUsingPA.transform.position);
    }

    public void OnCollapseKillLantern() {
        portalLights.conwayLanternTarget = 0;
    }

    /// <summary>
    /// Stops Shannon's run toward the PA position that OnCollapseStart began, then travels to the
    /// next scene after 8 seconds.
    /// </summary>
    public void OnCollapseEnd() {
        shannon.agent.Stop();
        StartCoroutine(CollapseEndCoroutine());
    }

    public void OnShannonEndsCall() {
        StartCoroutine(EnterStrangerCoroutine());
    }

    public void OnShannonPocketsPhone() {
        elkhornShannon.CellphoneOff();
        StartCoroutine(ShannonLookAtStrangerCoroutine());
    }

    public void OnMetShannon() {
        Marker.main.Unlock();
        CameraRig.main.Blend("Encounter", 0, 3);
        StartCoroutine(ShannonEntersMinesCoroutine());
    }

    public void OnConwayEngagesPA() {
        CameraRig.main.Blend("Arch", 1, 1);
    }

    public void OnShannonMovesClear() {
        shannon.MoveTo(Places.t["ShannonCollapsePosition"], delegate {
        });
    }

    /// <summary>
    /// Actors stay suppressed until both ready flags are set by the two later coroutines.
    /// </summary>
    public IEnumerator IntroCoroutine() {
        Actor.suppressAll = true;
        yield return new WaitForSeconds(3);
        // The dialog is placed .25 units above the position transform.
        DialogManager.LoadAndStartConversation(introConversation, introConversationPosition.position + Vector3.up * .25f, introConversationDialogLineCount, false, false);
    }

    public IEnumerator EnterStrangerCoroutine() {
        Marker.main.Drop(Places.P("ConwayEnterPosition"), true, true);
        conway.LookAt(shannon.focus);
        // After 9 seconds Conway is ready; whichever of this coroutine and Shannon's MoveTo
        // callback finishes second clears suppressAll.
        yield return new WaitForSeconds(9);
        conwayReady = true;
        if (shannonReady) { Actor.suppressAll = false; }
        conway.agent.DisableLayer(NavMeshLayer.Conditional);
    }

    public IEnumerator ShannonLookAtStrangerCoroutine() {
        shannon.LookAt(conway.focus);
        yield return new WaitForSeconds(1);
        CameraRig.main.Blend("Initial", 0, 3);
        CameraRig.main.Blend("Encounter", 1, 3);
        shannon.MoveTo(Places.t["ShannonLookAtStrangerPosition"], delegate {
            shannonReady = true;
            if (conwayReady) { Actor.suppressAll = false; }
        });
    }

    /// <summary>
    /// Waits 3 seconds, the length of the Encounter blend begun in OnMetShannon, then walks Shannon
    /// to the arch and turns her toward Conway.
    /// </summary>
    public IEnumerator ShannonEntersMinesCoroutine() {
        yield return new WaitForSeconds(3);
        conway.ClearLook();
        shannon.ClearLook();
        shannon.MoveTo(Places.t["ShannonArchPosition"], delegate {
            shannon.LookAt(conway.focus);
        });
    }

    /// <summary>
    /// Fades the portal lights out, which takes .5 seconds at 2 units per second and matches the
    /// first wait. It then swaps the walking Conway for the PA model and teleports Shannon. After
    /// the second .5 second wait, the lantern becomes the primary light and fades in.
    /// </summary>
    public IEnumerator TurnOffLightsCoroutine() {
        Marker.main.Lock();
        portalLights.lightMultiplierTarget = 0;
        CameraRig.main.Activate("Arch");
        yield return new WaitForSeconds(.5f);
        conway.gameObject.SetActive(false);
        conwayUsingPA.SetActive(true);
        // The CharacterManager is disabled while its transform is set directly, and enabled again
        // afterwards.
        shannon.enabled = false;
        shannon.transform.position = Places.P("ShannonCollapsePosition");
        shannon.transform.rotation = Places.R("ShannonCollapsePosition");
        shannon.enabled = true;
        yield return new WaitForSeconds(.5f);
        LineLightGlobal.main.primaryLight = portalLights.conwayLantern.lampLight;
        portalLights.conwayLanternTarget = 1;
        CameraRig.main.Activate("Arch");
    }

    public IEnumerator CollapseEndCoroutine() {
        yield return new WaitForSeconds(8);
        SceneChangeManager.main.TravelToScene("ElkhornMine", true, true);
    }

}
