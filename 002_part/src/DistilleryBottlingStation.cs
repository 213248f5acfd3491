/*
 * Base class for an animated station at one stop and track. Its event calls OnTriggerStation,
 * which collects the bottles at that stop and track, locks the track and calls StartStation.
 * Update then calls UpdateStation every frame while the station is active. A subclass ends the
 * cycle with StopStation, which unlocks and shifts the track and empties the bottle list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistilleryBottlingStation : MonoBehaviour {

	public int stop;
	public int track;
	public string eventName;

	[HideInInspector] public bool isActive;

	protected DistilleryBottle[] bottlesAtStation;

	public virtual void Start () {
		EventManager.AddEventListener (eventName, OnTriggerStation);
	}

	public virtual void OnTriggerStation () {
		isActive = true;
		bottlesAtStation = GetBottlesAtStation ();
		// The lock is taken before the animation starts, so a shift from another station or the
		// autostart cannot move these bottles away mid-cycle.
		DistilleryBottling.main.LockTrack (track);
		StartStation ();
	}

	public virtual void StartStation () {
	}

	public virtual void StopStation () {
		isActive = false;
		// The unlock must come before Shift, or this station's own lock would make Shift return
		// without moving anything.
		DistilleryBottling.main.UnlockTrack (track);
		DistilleryBottling.main.Shift (track);
		bottlesAtStation = new DistilleryBottle[0];
	}

	public virtual void UpdateStation () {
	}

	public virtual void Update () {
		if ( isActive ) {
			UpdateStation ();
		}
	}

	public virtual DistilleryBottle[] GetBottlesAtStation () {
		List<DistilleryBottle> result = new List<DistilleryBottle> ();
		foreach (DistilleryBottle bottle in DistilleryBottling.main.bottles) {
			// The stop index here is the one DistilleryBottling.Awake assigned from the stops
			// array order.
			if ( bottle.stop.index == stop && bottle.track == track ) {
				result.Add (bottle);
			}
		}
		return result.ToArray ();
	}

}
