/*
 * Chooses what an Actor follows from the yaw of the bike camera origin. The actor is suppressed
 * when no configured angle range contains that yaw.
 */
using UnityEngine;

[System.Serializable]
public class BreakdownBikeDetailActorAngleRange {
	public Transform followTransform;
	public float minAngle;
	public float maxAngle = 360;
}

public class BreakdownBikeDetailActor : MonoBehaviour {
	public BreakdownBikeDetailActorAngleRange[] actorAngleRanges;

	private Actor actor;

	private void Awake() {
		actor = GetComponent<Actor>();
	}

	private void Update() {
		BreakdownBikeDetailActorAngleRange actorPosition = null;
		float angle = BreakdownBikeCameraOrigin.main.transform.eulerAngles.y;
		foreach(BreakdownBikeDetailActorAngleRange a in actorAngleRanges) {
			// Ranges include both ends and are checked in order, so the first match wins where
			// ranges overlap.
			if (a.minAngle <= angle && angle <= a.maxAngle) {
				actorPosition = a;
				break;
			}
		}
		if (actorPosition == null) {
			actor.suppress = true;
		} else {
			actor.suppress = false;
			actor.follow = actorPosition.followTransform;
		}
	}
}
