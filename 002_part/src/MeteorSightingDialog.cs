/*
 * Starts the sighting conversation two seconds after load. It keeps driveAwayActor suppressed
 * until three seconds after pre-begin-meteor-event, and sets meteor-saw-impact five seconds after
 * enter-meteor. With debugSkip it does none of this and raises begin-meteor-event after one frame.
 */
using UnityEngine;

public class MeteorSightingDialog : MonoBehaviour
{
    public TextAsset conversation;
    public Transform dialogPosition;
    public Actor driveAwayActor;
    public bool debugSkip;

    private void Start()
    {
        if (!debugSkip)
        {
            StartCoroutine(TimeUtils.Delay(delegate
            {
                DialogManager.LoadAndStartConversation(conversation, dialogPosition.position, 0, false, false);
            }, 2f));
            driveAwayActor.suppress = true;
            EventManager.AddEventListener("pre-begin-meteor-event", delegate
            {
                StartCoroutine(TimeUtils.Delay(delegate
                {
                    driveAwayActor.suppress = false;
                }, 3f));
            });
            EventManager.AddEventListener("enter-meteor", delegate
            {
                StartCoroutine(TimeUtils.Delay(delegate
                {
                    GameStateManager.main.SetGameVar("meteor-saw-impact", "true");
                }, 5f));
            });
        }
        else
        {
            // The one-frame delay lets other Start methods register their begin-meteor-event
            // listeners first.
            StartCoroutine(TimeUtils.DelayOneFrame(delegate
            {
                EventManager.TriggerEvent("begin-meteor-event");
            }));
        }
    }
}
