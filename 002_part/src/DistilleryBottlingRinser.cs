/*
 * Animates a rinse of about eight seconds: the arm drops, the clamp narrows, turns the bottles
 * over while water and nozzles run, then reverses every step. StartStation records each
 * sub-bottle's world position. Every frame UpdateStation puts each sub-bottle back at that
 * position, zeroes its rotation and rotates it about a point 0.45 above, so the rotation is
 * absolute and never builds up between frames.
 */
using UnityEngine;

public class DistilleryBottlingRinser : DistilleryBottlingStation {

	public Transform arm;
	public Transform clamp;
	public Transform water;
	public Transform nozzles;

	protected float time;
	protected Vector3[] initialPositions;

	public override void Start () {
		base.Start ();
		arm.localPosition = new Vector3 (0, 0.5f, 0);
		clamp.localScale = new Vector3 (1, 1, 1);
		nozzles.localPosition = new Vector3 (0, 0, -0.5f);
	}

	public override void StartStation () {
		time = 0;
		// The array holds five positions, so more than five sub-bottles across the station's
		// bottles would throw here.
		initialPositions = new Vector3[5];
		int index = 0;
		foreach (DistilleryBottle bottle in bottlesAtStation) {
			foreach (Transform subBottle in bottle.bottleSet) {
				initialPositions[index++] = subBottle.position;
			}
		}
	}

	public override void UpdateStation () {
		time = Mathf.MoveTowards (time, 1, Time.deltaTime / 8);
		float height = Lerp.EaseInOut (0.5f, 0, time, 0, 0.1f) + Lerp.EaseInOut (0, 0.5f, time, 0.9f, 0.1f);
		arm.localPosition = new Vector3 (0, height, 0);
		float spread = Lerp.Linear (1, 0, time, 0.1f, 0.1f) + Lerp.Linear (0, 1, time, 0.8f, 0.1f);
		// The ramps give 1 at the ends and 0 in the middle, which maps the clamp's x scale from 1
		// down to 0.3 and back.
		spread = Mathf.Lerp (0.3f, 1, spread);
		clamp.localScale = new Vector3 (spread, 1, 1);
		// Each EaseInOut factor is 1 only between its ramps, so the full 180 degrees holds from
		// about 0.3 to 0.7. Track 1 turns the opposite way.
		float rotate = Lerp.EaseInOut (0, 1, time, 0.2f, 0.1f) * Lerp.EaseInOut (1, 0, time, 0.7f, 0.1f) * 180 * (track > 0 ? -1 : 1);
		clamp.localEulerAngles = new Vector3 (0, rotate, 0);
		float waterOffset = 0.5f;
		waterOffset *= Lerp.Linear (0, 1, time, 0.4f, 0.1f);
		waterOffset += Lerp.Linear (0, 0.5f, time, 0.5f, 0.1f);
		// The water is animated through the material's _Offset property: half is added around 0.4
		// and another half around 0.5, so it ends at 1.
		water.renderer.material.SetFloat ("_Offset", waterOffset);
		float nozzlesZ = Lerp.Linear (0, 1, time, 0.3f, 0.1f) * Lerp.Linear (1, 0, time, 0.6f, 0.1f);
		nozzlesZ = Mathf.Lerp (-0.5f, 0, nozzlesZ);
		nozzles.localPosition = new Vector3 (0, 0, nozzlesZ);
		int index = 0;
		foreach (DistilleryBottle bottle in bottlesAtStation) {
			foreach (Transform subBottle in bottle.bottleSet) {
				// Positions are read in the same loop order StartStation stored them, so
				// bottlesAtStation must not change during the cycle.
				subBottle.position = initialPositions[index];
				subBottle.localEulerAngles = Vector3.zero;
				subBottle.RotateAround (initialPositions[index] + Vector3.up * 0.45f, Vector3.forward, rotate);
				index++;
			}
		}
		if ( time == 1 ) {
			StopStation ();
		}
	}

}
