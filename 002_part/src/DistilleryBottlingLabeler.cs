/*
 * Lowers and raises a labelling arm over about three seconds. Past the halfway point it sets
 * visibility 2 on the bottles at the station, then calls StopStation once time reaches 1.
 */
using UnityEngine;

public class DistilleryBottlingLabeler : DistilleryBottlingStation {

	public Transform arm;

	protected float time;

	public override void Start () {
		base.Start ();
		arm.localPosition = new Vector3 (0, 0.6f, 0);
	}

	public override void StartStation () {
		time = 0;
	}

	public override void UpdateStation () {
		time = Mathf.MoveTowards (time, 1, Time.deltaTime / 3);
		float height = Lerp.EaseInOut (1, 0, time, 0, 0.25f) + Lerp.EaseInOut (0, 1, time, 0.75f, 0.25f);
		arm.localPosition = new Vector3 (0, 0.6f * height, 0);
		if ( time > 0.5f ) {
			foreach (DistilleryBottle bottle in bottlesAtStation) {
				bottle.visibility = 2;
			}
		}
		if ( time == 1 ) {
			StopStation ();
		}
	}

}
