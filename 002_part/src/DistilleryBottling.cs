/*
 * Runs a two-track bottling line. Start spawns one bottle from the prefab for each stop and track,
 * and Shift(track) advances every bottle on that track unless a station has locked it. Stations
 * lock a track while they work, then unlock it and call Shift when they finish. Locks are counted,
 * so the track moves only after every lock is released. Bottles are disabled while paused;
 * becoming visible unpauses them, and the first unpause with autoStart shifts track 0 at once and
 * schedules a shift of track 1 through TimeUtils.Delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistilleryBottling : MonoBehaviour {

	public static DistilleryBottling main;

	public bool autoStart;
	public GameObject bottlePrefab;
	public DistilleryBottlingStop[] stops;
	
	[HideInInspector] public bool paused;
	[HideInInspector] public DistilleryBottle[] bottles;
	protected int[] trackLocks;
	protected bool autoStarted;

	public void Awake () {
		if (!main) {
			main = this;
		}
		int index = 0;
		foreach (DistilleryBottlingStop stop in stops) {
			// Stops are numbered in array order, and stations find their bottles by matching this
			// index.
			stop.index = index++;
		}
		// There is one lock counter per track, so track must be 0 or 1; any other value throws in
		// Shift, LockTrack and UnlockTrack.
		trackLocks = new int[2];
	}

	public void Start () {
		List<DistilleryBottle> set = new List<DistilleryBottle> ();
		int index = 0;
		foreach (DistilleryBottlingStop stop in stops) {

			// create a bottle set
			for (int track = 0; track < 2; track++) {
				GameObject setGO = (GameObject)Instantiate (bottlePrefab);
				setGO.transform.parent = transform;
				setGO.transform.localPosition = Vector3.zero;
				setGO.transform.localEulerAngles = Vector3.zero;
				DistilleryBottle bottle = setGO.GetComponent<DistilleryBottle> ();
				bottle.stop = stop;
				bottle.track = track;
				bottle.location = stop.location;
				bottle.Reset ();
				bottle.UpdateBottlePositions ();
				set.Add (bottle);
			}
			index++;
		}
		bottles = set.ToArray ();
		// The line starts paused, so bottles stay disabled until OnBecameVisible unpauses it.
		Pause ();

	}

	public void Pause () {
		paused = true;
		foreach (DistilleryBottle bottle in bottles) {
			bottle.enabled = false;
		}
	}

	public void Unpause () {
		paused = false;
		foreach (DistilleryBottle bottle in bottles) {
			bottle.enabled = true;
		}
		if ( autoStart && ! autoStarted ) {
			Shift (0);
			StartCoroutine (TimeUtils.Delay ( () => {
				Shift (1);
			}, 4 ) );
			autoStarted = true;
		}
	}

	public void Shift (int track) {
		// A station that is still working holds a lock, so a shift requested by another caller is
		// dropped rather than queued.
		if ( trackLocks[ track ] > 0 ) {
			return;
		}
		foreach (DistilleryBottle bottle in bottles) {
			if (bottle.track == track) {
				bottle.Shift ();
			}
		}
	}

	public void Update () {
	}
	
	public void LockTrack (int track) {
		trackLocks[ track ]++;
	}
	
	public void UnlockTrack (int track) {
		trackLocks[ track ]--;
		// The clamp stops an extra unlock from driving the count negative, which would let a later
		// single lock fail to block Shift.
		if ( trackLocks[ track ] < 0 ) {
			trackLocks[ track ] = 0;
		}
	}

	public void OnBecameVisible () {
		Unpause ();
	}

	public void OnBecameInvisible () {
		Pause ();
	}

}
