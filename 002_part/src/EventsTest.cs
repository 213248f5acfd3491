/*
 * Registers a listener for "test-event" that logs a message. A coroutine then waits three seconds
 * and triggers that event through EventManager, so the listener's log line appears.
 */
using UnityEngine;
using System.Collections;

public class EventsTest : MonoBehaviour
{
    private void Start ()
    {
        EventManager.AddEventListener("test-event", () => {
            Debug.Log("Test event was triggered!");
        });

        StartCoroutine(TriggerTestEvent());
    }

    private IEnumerator TriggerTestEvent ()
    {
        Debug.Log("Waiting 3 seconds and then triggering event");
        yield return new WaitForSeconds(3);

        EventManager.TriggerEvent ("test-event");
    }
}
