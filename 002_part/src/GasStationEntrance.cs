/*
 * Handles the station doorway as a clickable target and as a warp trigger. The marker follower's
 * height picks the side: below y = -1 counts as the basement and targets the staircase, otherwise
 * the entrance. While the player stands in the trigger and the marker is unlocked, the code waits
 * for the camera-rig actor to come within 3 units of the target. It then locks the marker,
 * switches GasStation's level and starts a coroutine that fires events and warps after a delay.
 */
using System.Collections;
using UnityEngine;

public class GasStationEntrance : MonoBehaviour {
	
	protected bool havePlayer;
	
	protected Transform waypointEntrance;
	protected Transform waypointBasement;
	
	protected Transform staircase;
	protected Transform entrance;
	
	protected Transform actor;

	public GasStationEntrance() {
	}
	
	public void Start() {
		waypointEntrance = transform.Find("/WaypointEntrance");
		waypointBasement = transform.Find("/WaypointBasement");
		
		staircase = transform.Find("/GasStationStaircase");
		entrance = transform.Find("/GasStationEntrance");
		
		actor = transform.Find("/GasStationCameraRig/Actor");
	}
	
	public void OnCursorEnter() {
		GasStation.main.EntranceGlowFocus();
	}
	
	public void OnCursorExit() {
		GasStation.main.EntranceGlowBlur();
	}
	
	public void OnCursorUp() {
		float y = Marker.main.follower.transform.position.y;
		if (y < -1f) {
			Marker.main.Drop(staircase.position, false, false);
		}
		else {
			Marker.main.Drop(entrance.position, false, false);
		}
	}
	
	public void FixedUpdate() {
		// The flag is cleared every physics step and set again by OnTriggerStay, so it stays true
		// only while the player overlaps the trigger.
		havePlayer = false;
	}
	
	public void OnTriggerStay(Collider other) {
		if (other.tag == "Player") {
			havePlayer = true;
		}
	}
	
	public void Update() {
		if (havePlayer && Marker.main.unlocked) {
			// The lamp is turned off before either transition begins.
			if (GasStationConway.main.lampEnabled) {
				GasStationConway.main.LampOff();
			}
			float y = Marker.main.follower.transform.position.y;
			Vector3 warp;
			if (y < -1f) {
				warp = staircase.position;
			}
			else {
				warp = entrance.position;
			}
			float distance = Vector3.Distance(warp, actor.position);
			if (distance < 3f) {
				// Locking the marker makes the unlocked check fail on later frames, so the
				// transition starts only once.
				Marker.main.Lock();
				if (y < -1f) {
					GasStation.main.ToSurface();
					StartCoroutine(DelayedWarpToEntrance());
				}
				else {
					GasStation.main.ToBasement();
					StartCoroutine(DelayedWarpToBasement());
				}
				GasStation.main.EntranceGlowOff();
			}
		}
	}
	
	protected IEnumerator DelayedWarpToBasement() {
		EventManager.TriggerEvent("companions-wait-with-joseph");
		EventManager.TriggerEvent("enter-gas-station-basement");
		
		// The basement warp waits 1 second; the surface warp waits 3 seconds.
		yield return new WaitForSeconds(1f);
		Marker.main.Warp(waypointBasement);
	}
	protected IEnumerator DelayedWarpToEntrance() {
		EventManager.TriggerEvent("exit-gas-station-basement");
		
		yield return new WaitForSeconds(3f);
		Marker.main.Warp(waypointEntrance);
		EventManager.TriggerEvent("companions-follow-conway");
	}
	
}
