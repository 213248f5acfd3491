/*
 * Runs the rail turntable. The commit event picks a target pivot from the rail conditions, and the
 * tram is driven onto the turntable with input, actors and cursor suppressed. Once the tram
 * arrives, LateUpdate rotates tram.pivot to the target over time. Pauses before and after the turn
 * fire turntable-start and turntable-stop, toggle the tram's power drain and finally restore input
 * and cursor. UpdatePivot turns tram.pivot into the turntable angle and wobble, and the warp event
 * calls it so the visuals match a warped tram.
 */
using UnityEngine;
using System.Collections;

public class ElkhornMineTurntable : MonoBehaviour {

    public ElkhornMineTram tram;
    public ElkhornMineTramTrigger trigger;
    public ElkhornMineTramLightAction lightAction;
    public Transform turntable;
    public Transform turntableWobble;
    public Transform tramWobble;
    public float rotateSpeed = .01f;
    public float wobbleFactor = 1;

    [HideInInspector] public bool fetchingTram;
    [HideInInspector] public bool rotating;
    [HideInInspector] public float wobble;

    protected float pivotTime;
    protected float pivotFrom;
    protected float pivotTo;

    protected AnimationState wobbleState;

    public void Start() {
        wobbleState = animation["ElkhornMineTurntableWobble"];
        wobbleState.enabled = true;
        wobbleState.weight = 1;
        wobbleState.speed = 0;
        wobbleState.normalizedTime = 0;
        EventManager.AddEventListener("elkhorn-mine-commit-turntable", delegate {
            if (GameStateManager.main.CheckCondition("elkhorn-mine-rail-ab")) { SwitchAB(); }
            if (GameStateManager.main.CheckCondition("elkhorn-mine-rail-cd")) { SwitchCD(); }
            if (GameStateManager.main.CheckCondition("elkhorn-mine-rail-ef")) { SwitchEF(); }
            lightAction.enabled = false;
        });
        EventManager.AddEventListener("elkhorn-mine-tram-warp", delegate {
            UpdatePivot();
        });
    }

    public void UpdatePivot() {
        // Pivots -1, 0 and 1 map to normalized times 0, .5 and 1, and to turntable angles of -60,
        // 0 and 60 degrees below.
        wobbleState.normalizedTime = tram.pivot * .5f + .5f;
        animation.Sample();
        float wobbleAngle = wobble * wobbleFactor;
        Vector3 angles;
        angles = turntable.localEulerAngles;
        angles.y = tram.pivot * 60;
        turntable.localEulerAngles = angles;
        angles = turntableWobble.localEulerAngles;
        angles.y = wobbleAngle;
        turntableWobble.localEulerAngles = angles;
        angles = tramWobble.localEulerAngles;
        // The tram wobble is applied on z, with the opposite sign to the turntable's y wobble.
        angles.z = -wobbleAngle;
        tramWobble.localEulerAngles = angles;
    }

    public void LateUpdate() {

        // Rotation starts only after the fetched tram is within .01 of the turntable, followed by
        // a 2 second pause.
        if (fetchingTram && tram.distanceToTarget < .01f) {
            fetchingTram = false;
            StartCoroutine(PauseBeforeRotate());
        }

        if (rotating) {
            // The rate is divided by the pivot distance, so a turn lasts |pivotTo - pivotFrom| /
            // rotateSpeed seconds; for example, rotateSpeed .5 from 0 to 1 takes 2 seconds. When
            // from equals to, the division by zero gives an infinite step, and pivotTime reaches 1
            // in one frame.
            pivotTime = Mathf.MoveTowards(pivotTime, 1, Time.deltaTime * rotateSpeed / Mathf.Abs(pivotTo - pivotFrom));
            tram.pivot = Lerp.EaseInOut(pivotFrom, pivotTo, pivotTime, 0, 1);
            UpdatePivot();
            // The exact comparison holds because MoveTowards returns the target itself on arrival.
            if (pivotTime == 1) {
                rotating = false;
                pivotFrom = pivotTo = 0;
                StartCoroutine(PauseAfterRotate());
            }
        }

    }

    public IEnumerator PauseBeforeRotate() {
        yield return new WaitForSeconds(2);
        EventManager.TriggerEvent("turntable-start");
        tram.powerDrain = 1;
        rotating = true;
        lightAction.enabled = false;
    }

    public IEnumerator PauseAfterRotate() {
        EventManager.TriggerEvent("turntable-stop");
        tram.powerDrain = 0;
        yield return new WaitForSeconds(1);
        Actor.suppressAll = false;
        trigger.disableInput = false;
        lightAction.enabled = true;
        InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
        PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
    }

    public void FetchTram(bool disableInput = false) {
        if (Vector3.Distance(tram.position, transform.position) > .01f) {
            tram.target = transform.position;
        }
        if (disableInput) {
            trigger.disableInput = true;
        }
    }

    public void FetchTramAndRotate() {
        if (Vector3.Distance(tram.position, transform.position) > .01f) {
            tram.target = transform.position;
        }
        trigger.disableInput = true;
        fetchingTram = true;
        Actor.suppressAll = true;
        InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
        PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
    }

    /// <summary>
    /// Each switch starts from the tram's current pivot and differs only in its target: 0 here, -1
    /// for CD and 1 for EF.
    /// </summary>
    public void SwitchAB() {
        pivotTime = 0;
        pivotFrom = tram.pivot;
        pivotTo = 0;
        FetchTramAndRotate();
    }

    public void SwitchCD() {
        pivotTime = 0;
        pivotFrom = tram.pivot;
        pivotTo = -1;
        FetchTramAndRotate();
    }

    public void SwitchEF() {
        pivotTime = 0;
        pivotFrom = tram.pivot;
        pivotTo = 1;
        FetchTramAndRotate();
    }

}
