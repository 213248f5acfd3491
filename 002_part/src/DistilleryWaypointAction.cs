/*
 * When chosen, marks its waypoint as pending, which hides every waypoint action. It sends the
 * shuttle there and shows a marker from the shuttle to two units below the point.
 */
using UnityEngine;

public class DistilleryWaypointAction : ActorAction
{
    public override void OnActionReady()
    {
        DistilleryWaypoint.waypointPending = GetComponent<DistilleryWaypoint>();
        DistilleryShuttle.main.SetTarget(transform.position);
        Marker.main.DisplayManual(DistilleryShuttle.main.transform.position, transform.position - Vector3.up * 2f);
        Release();
    }
}
