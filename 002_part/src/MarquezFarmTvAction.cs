/*
 * Action for watching the farm's TV. On start it calls SetTime(endTime) and enters screen-space
 * cursor mode. Update keeps the cursor hidden until time passes endTime - 0.001, then shows it and
 * waits for a click before opening the conversation 0.25 above the dialog point. When
 * marquez-farm-weaver-gone fires, it calls SetTime(startTime) and hides the cursor again. It
 * releases once time falls below startTime + 0.01, after which OnActionEnd unlocks the marker and
 * leaves screen space.
 */
using System.Collections;
using UnityEngine;

public class MarquezFarmTvAction : ActorAction
{
    public TextAsset conversation;
    public Transform dialogPosition;
    public float startTime;
    public float endTime;
    protected bool enter;
    protected bool exit;

    public void Start()
    {
        EventManager.AddEventListener("marquez-farm-weaver-gone", delegate
        {
            exit = true;
            MarquezFarm.main.SetTime(startTime);
        });
    }

    public override void OnActionStart()
    {
        base.OnActionStart();
        MarquezFarm.main.SetTime(endTime);
        Cursor.main.EnterScreenSpace();
        enter = true;
    }

    public override void OnActionEnd()
    {
        Marker.main.Unlock(false);
        Cursor.main.ExitScreenSpace();
    }

    public override void Update()
    {
        base.Update();
        if (enter)
        {
            // The hidden cursor state is reapplied every frame until time reaches endTime.
            InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
            PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
            if (MarquezFarm.main.time > endTime - 0.001f)
            {
                InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
                PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
                enter = false;
                StartCoroutine(WaitForClick());
            }
        }
        if (exit)
        {
            InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
            PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
            // Mirrors the entry check in the other direction: release happens once time is back
            // within 0.01 of startTime.
            if (MarquezFarm.main.time < startTime + 0.01f)
            {
                InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
                PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
                exit = false;
                Release();
            }
        }
    }

    private IEnumerator WaitForClick()
    {
        // Waits at least one frame before the first justClicked check.
        yield return null;
        while (!InputManager.main.CurrentMouseState.justClicked)
        {
            yield return null;
        }
        // When dialogPosition is unset, the actor's modal position is used instead.
        Vector3 pos = ((!dialogPosition) ? actor.modal.transform.position : dialogPosition.position);
        DialogManager.LoadAndStartConversation(conversation, pos + Vector3.up * 0.25f, 0, false, false);
    }
}
