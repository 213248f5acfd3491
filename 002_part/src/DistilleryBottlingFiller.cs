/*
 * Runs a filling cycle of about five seconds: the nozzles move down and back up, the streams scale
 * up and back down along z, and each bottle's fill value is driven from 0 to 1 during the middle
 * of the cycle. StopStation runs once time reaches exactly 1.
 */
using UnityEngine;

public class DistilleryBottlingFiller : DistilleryBottlingStation {

	public Transform nozzles;
	public Transform streams;

	protected float time;

	public override void Start () {
		base.Start ();
		nozzles.localPosition = new Vector3 (0, 0.5f, 0);
		streams.localScale = new Vector3 (1, 1, 0);
	}

	public override void StartStation () {
		time = 0;
	}

	public override void UpdateStation () {
		time = Mathf.MoveTowards (time, 1, Time.deltaTime / 5);
		nozzles.localPosition = new Vector3 (0, Lerp.EaseInOut (0.5f, 0, time, 0, 0.25f) + Lerp.EaseInOut (0, 0.5f, time, 0.75f, 0.25f), 0);
		// The product of a rising ramp near 0.25 and a falling ramp near 0.7 is nonzero only
		// between them, so the streams show only while the bottles fill.
		streams.localScale = new Vector3 (1, 1, Lerp.Linear (0, 1, time, 0.25f, 0.05f) * Lerp.Linear (1, 0, time, 0.7f, 0.05f) );
		foreach (DistilleryBottle bottle in bottlesAtStation) {
			bottle.fill = Lerp.Linear (0, 1, time, 0.25f, 0.5f);
		}
		if ( time == 1 ) {
			StopStation ();
		}
	}

}
