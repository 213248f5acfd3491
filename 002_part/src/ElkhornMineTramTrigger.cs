/*
 * Turns cursor input on the tram into tram targets. A press lifts the marker and sets a target, a
 * drag keeps updating the target, and a release drops the marker with the tram's position and
 * target. All three ignore input while a dialog holds actors (between actor-lock and
 * actor-release) or while disableInput is set, for instance by the turntable.
 */
using UnityEngine;

public class ElkhornMineTramTrigger : MonoBehaviour {

    public ElkhornMineTram tram;
    public ElkhornMineTramMarker marker;
    [HideInInspector] public bool disableInput;

    protected bool dialogActive;

    public void Start() {
        EventManager.AddEventListener("actor-lock", delegate { dialogActive = true; });
        EventManager.AddEventListener("actor-release", delegate { dialogActive = false; });
    }

    public void OnCursorDrag() {
        if (dialogActive) { return; }
        if (!disableInput) {
            tram.SetTarget(Cursor.main.position);
        }
    }

    public void OnCursorDown() {
        if (dialogActive) { return; }
        if (!disableInput) {
            marker.Lift();
            tram.SetTarget(Cursor.main.position);
        }
    }

    public void OnCursorUp() {
        if (dialogActive) { return; }
        if (!disableInput) {
            marker.Drop(tram.position, tram.target);
        }
    }

}
