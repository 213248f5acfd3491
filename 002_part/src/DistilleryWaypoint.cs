/*
 * Shows a shuttle waypoint's action only when it can be used, and dismounts the shuttle on
 * arrival. haveShuttle is cleared each FixedUpdate and set again by OnTriggerStay, so it reflects
 * whether the shuttle was inside this trigger in the latest physics step. waypointPending is
 * shared by all waypoints, and while one is pending every waypoint hides its action.
 */
using UnityEngine;

public class DistilleryWaypoint : MonoBehaviour
{
    public static DistilleryWaypoint waypointPending;

    public static float proximity = 5f;

    protected bool haveShuttle;
    protected Actor actor;

    protected CharacterShadow shadow;

    public void Awake()
    {
        waypointPending = null;
        actor = GetComponent<Actor>();
    }

    public void Start()
    {
        shadow = transform.Find("CharacterShadow").GetComponent<CharacterShadow>();
        shadow.fadeSpeed = 4f;
    }

    public void Update()
    {
        if (haveShuttle)
        {
            // Being within proximity (5 units by default) counts as arrived, and the action is
            // hidden then too.
            bool distance = Vector3.Distance(DistilleryShuttle.main.transform.position, transform.position) < proximity;
            if (!DistilleryShuttle.main.drivable || waypointPending != null || distance)
                actor.suppress = true;
            else
                actor.suppress = false;

            // Arrival at the pending waypoint also needs the shuttle idling and drivable; it then
            // clears the pending waypoint and raises dismount-shuttle.
            if (distance && waypointPending == this && DistilleryShuttle.main.idling)
            {
                if (DistilleryShuttle.main.drivable)
                {
                    Clear();
                    EventManager.TriggerEvent("dismount-shuttle");
                }
            }
        }
        else
            actor.suppress = true;

        if (actor.modal.visible)
            shadow.FadeIn();
        else
            shadow.FadeOut();
    }

    public void FixedUpdate()
    {
        haveShuttle = false;
    }

    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name == "DistilleryShuttle")
        {
            haveShuttle = true;
        }
    }

    public static void Clear()
    {
        waypointPending = null;
    }
}
