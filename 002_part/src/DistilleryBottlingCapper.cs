/*
 * Moves a capping arm down and back up over about three seconds (time gains deltaTime/3 per
 * frame). Past the halfway point it sets visibility 1 on every bottle at the station, and at time
 * 1 it hands the track back through StopStation.
 */
using UnityEngine;

public class DistilleryBottlingCapper : DistilleryBottlingStation {

	public Transform arm;

	protected float time;

	public override void Start () {
		base.Start ();
		arm.localPosition = new Vector3 (0, 0.3f, 0);
	}

	public override void StartStation () {
		time = 0;
	}

	public override void UpdateStation () {
		time = Mathf.MoveTowards (time, 1, Time.deltaTime / 3);
		float height = Lerp.EaseInOut (1, 0, time, 0, 0.25f) + Lerp.EaseInOut (0, 1, time, 0.75f, 0.25f);
		arm.localPosition = new Vector3 (0, 0.3f * height, 0);
		if ( time > 0.5f ) {
			foreach (DistilleryBottle bottle in bottlesAtStation) {
				bottle.visibility = 1;
			}
		}
		// The exact comparison works because MoveTowards stops exactly on its target of 1.
		if ( time == 1 ) {
			StopStation ();
		}
	}

}
