/*
 * Saves and restores the shuttle's location by waypoint. Saving stores the name of the waypoint
 * closest to the shuttle and the shuttle's yaw, rounded to tens of degrees, in game vars.
 * Restoring looks the waypoint up by name and warps the shuttle there with that yaw. Every lookup
 * searches all waypoint objects in the scene.
 */
using UnityEngine;

public class DistilleryShuttleWaypoint : MonoBehaviour {
	public void Restore() {
		DistilleryShuttle.main.WarpTo(transform.position, transform.rotation);
	}

	/// <summary>
	/// Returns null if there are no waypoints; on equal distances, the first one found wins.
	/// </summary>
	public static DistilleryShuttleWaypoint GetClosestWaypoint() {
		DistilleryShuttleWaypoint[] waypoints = FindObjectsOfType(typeof(DistilleryShuttleWaypoint)) as DistilleryShuttleWaypoint[];
		float minDist = Mathf.Infinity;
		DistilleryShuttleWaypoint closestWaypoint = null;
		foreach (DistilleryShuttleWaypoint dsw in waypoints) {
			float thisDist = Vector3.Distance(DistilleryShuttle.main.transform.position, dsw.transform.position);
			if (thisDist < minDist) {
				minDist = thisDist;
				closestWaypoint = dsw;
			}
		}

		return closestWaypoint;
	}

	/// <summary>
	/// Returns the first waypoint whose object name matches, or null.
	/// </summary>
	public static DistilleryShuttleWaypoint GetWaypointByName(string name) {
		DistilleryShuttleWaypoint result = null;
		DistilleryShuttleWaypoint[] waypoints = FindObjectsOfType(typeof(DistilleryShuttleWaypoint)) as DistilleryShuttleWaypoint[];
		foreach (DistilleryShuttleWaypoint dsw in waypoints) {
			if (dsw.name == name) {
				result = dsw;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// An angle string that does not parse leaves parsedAngle at 0, so the shuttle faces world
	/// forward. Returns false without moving the shuttle if no waypoint has that name.
	/// </summary>
	public static bool RestoreFromStrings(string name, string angleStr) {
		int parsedAngle;
		int.TryParse(angleStr, out parsedAngle);
		float angle = parsedAngle;
		DistilleryShuttleWaypoint waypoint = GetWaypointByName(name);
		if (waypoint != null) {
			// The saved yaw is a world-space facing.
			DistilleryShuttle.main.WarpTo(waypoint.transform.position, Quaternion.Euler(0f, angle, 0f));
			return true;
		}

		return false;
	}

	public static bool RestoreFromGameVars() {
		// Both game vars are read as strings, in the form SaveToGameVars writes them.
		string name = GameStateManager.main.GetGameVar("distillery-shuttle-waypoint").ToString();
		string angle = GameStateManager.main.GetGameVar("distillery-shuttle-yaw").ToString();
		return RestoreFromStrings(name, angle);
	}

	public static void SaveToGameVars() {
		DistilleryShuttleWaypoint waypoint = DistilleryShuttleWaypoint.GetClosestWaypoint();
		Vector3 shuttleForward = DistilleryShuttle.main.transform.forward;
		shuttleForward.y = 0f;
		shuttleForward.Normalize();
		// Facing is kept as a signed yaw in -180..180 and rounded down to 10 degrees:
		// 137 becomes 130.
		int roundedFacing = (int)(Mathf.Floor(Vector3.SignedAngle(Vector3.forward, shuttleForward, Vector3.up) / 10f) * 10f);
		GameStateManager.main.SetGameVar("distillery-shuttle-waypoint", waypoint.gameObject.name);
		GameStateManager.main.SetGameVar("distillery-shuttle-yaw", roundedFacing.ToString());
	}
}
