/*
 * Drives a two-floor elevator ride through event handlers. An "-lock" event runs
 * CollectPassengers, which turns off obstacle avoidance and walks every party member other than
 * the one found at /Conway onto spots starting at index 1. The later "elevator-up" or
 * "elevator-down" event sets direction and walks passengers[0] to spots[0]. Each arrival raises
 * passengersReady, and Dispatch starts the platform clip forward or backward once all have
 * arrived. While the clip runs, LateUpdate eases camera, lights and materials and pins passengers
 * to the platform; the end callback runs ClearPassengers, whose exit walk ends in Finish, which
 * gives input back.
 */
using UnityEngine;

public class MuseumElevator : MonoBehaviour {
	/// <summary>
	/// Only the first instance to run Awake is kept; later instances leave it unchanged.
	/// </summary>
	public static MuseumElevator main;
	
	public Transform[] spots;
	public Actor upActor;
	public Actor downActor;
	public float travelDuration;
	
	public Transform platform;
	public Transform cameraControl;
	public Transform exitTop;
	public Transform exitBottom;
	public Transform backlight;
	public Transform backdrop;
	public Transform shadow;
	public Light cabLight;
	public Transform elevationOffset;

	/// <summary>
	/// +1 going up and -1 going down; it sets the clip's playback sign, the exit point and which
	/// events fire.
	/// </summary>
	protected int direction;
	/// <summary>
	/// Counted against passengersTotal; Dispatch starts the ride only when the two are equal.
	/// </summary>
	protected int passengersReady;
	protected int passengersTotal;
	protected CharacterManager[] passengers;
	/// <summary>
	/// Saved per passenger at the same index as passengers, so ClearPassengers can restore each
	/// one.
	/// </summary>
	protected ObstacleAvoidanceType[] avoidances;
	protected AnimationState travel;
		
	public void Awake() {
		if(!main)
			main = this;
	}
	
	public void Start() {
		travel = animation["MuseumElevatorPlatform"];
		// Makes the whole clip last travelDuration seconds, e.g. 8 gives speed 0.125;
		// travelDuration must not be zero.
		travel.normalizedSpeed = 1.0f / travelDuration;
		travel.normalizedTime = 0.0f;
		
		EventManager.AddEventListener("elevator-up-lock", OnElevatorUpLock);
		EventManager.AddEventListener("elevator-up", OnElevatorUp);
		EventManager.AddEventListener("elevator-down-lock", OnElevatorDownLock);
		EventManager.AddEventListener("elevator-down", OnElevatorDown);

	}
	
	public void CollectPassengers() {
		EventManager.TriggerEvent("umbrella-disable");

		CameraRig.main.Blend("Elevator", 1f, 5f);

		// Starts at 1 because spots[0] is kept for passengers[0] in OnElevatorUp/OnElevatorDown,
		// so spots needs at least one entry per party member.
		int index = 1;
		CharacterManager julian = transform.Find("/Conway").GetComponent<CharacterManager>();
		CharacterManager[] party = passengers = CharacterCompanion.GetParty(julian);
		avoidances = new ObstacleAvoidanceType[party.Length];
		// passengersTotal counts the walker sent later to spots[0], so Dispatch also waits for
		// that arrival.
		passengersReady = 0;
		passengersTotal = party.Length;
		
		int count = 0;
		
		foreach(CharacterManager cm in party) {
			avoidances[count++] = cm.agent.obstacleAvoidanceType;
			cm.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			
			if(cm == julian) {
				// do nothing
			} else {
				cm.GetComponent<CharacterCompanion>().enabled = false;
				cm.MoveTo(spots[index++], OnPassenger);
			}
		}
	}
	
	public void ClearPassengers() {
		MuseumCameraRig.main.SnapTo(platform);

		// passengers[0] is the lead here, and only it gets an exit walk, with Finish as the
		// callback.
		CharacterManager julian = passengers[0];
		// Dispatch disabled every agent, so each one must be turned back on before it can walk.
		julian.agent.enabled = true;
		julian.MoveTo(direction > 0 ? exitTop : exitBottom, Finish);
		
		int count = 0;
		
		foreach(CharacterManager cm in passengers) {
			// Restores avoidance in the same order CollectPassengers saved it.
			cm.agent.obstacleAvoidanceType = avoidances[count++];
			
			if(cm == julian) {
				// do nothing
			} else {
				cm.agent.enabled = true;
				cm.GetComponent<CharacterCompanion>().enabled = true;
			}
		}

		CameraRig.main.Blend("Elevator", 0f, 5f);
		
		
		// When arriving at the top the Top camera control is set to full; Dispatch clears it when
		// a ride down starts.
		if(direction > 0)
			CameraRig.main.controls["Top"].weight = 1f;
	}
	
	public void Finish() {
		EventManager.TriggerEvent("enable-cursor");
		upActor.suppress = false;
		downActor.suppress = false;
		
		EventManager.TriggerEvent("umbrella-enable");
		if(direction > 0)
			EventManager.TriggerEvent("companion-umbrella-open");
		
		// Pairs with Marker.main.Lock in the arrival callback of OnElevatorUp/OnElevatorDown.
		Marker.main.Unlock(false);
	}
	
	public void OnElevatorUpLock() {
		CollectPassengers();
	}
	
	public void OnPassenger() {
		passengersReady++;
		Dispatch();
	}
	
	public void OnElevatorUp() {
		upActor.suppress = true;
		downActor.suppress = true;
		direction = 1;
		// The callback locks the marker and counts this arrival, so the ride starts only after
		// this walker and all CollectPassengers walkers arrive, in any order.
		passengers[0].MoveTo(spots[0], delegate () { Marker.main.Lock(); passengersReady++; Dispatch(); } );
	}
	
	public void OnElevatorDownLock() {
		CollectPassengers();
	}
	
	public void OnElevatorDown() {
		upActor.suppress = true;
		downActor.suppress = true;
		direction = -1;
		passengers[0].MoveTo(spots[0], delegate () { Marker.main.Lock(); passengersReady++; Dispatch(); } );
	}
	
	/// <summary>
	/// Each end callback acts only for its own direction, so an event fired at the end the ride
	/// leaves from does nothing.
	/// </summary>
	public void OnElevatorGround() {
		if(direction < 0) {
			ClearPassengers();
			// Disabling the state stops LateUpdate's easing, leaving the final values in place.
			travel.enabled = false;
		}
	}
	
	public void OnElevatorTop() {
		if(direction > 0) {
			ClearPassengers();
			travel.enabled = false;
		}
	}
	
	public void OnElevatorThreshold() {
		if(direction > 0) {
			EventManager.TriggerEvent("museum-enter-upper");
			GameStateManager.main.SetGameVar("museum-floor", "upper", true);
		} else {
			EventManager.TriggerEvent("museum-enter-lower");
			GameStateManager.main.SetGameVar("museum-floor", "lower", true);
		}
	}
	
	public void Dispatch() {
		// E.g. a party of three: two arrivals from CollectPassengers plus one from spots[0] make
		// 3, which equals passengersTotal.
		if(passengersReady == passengersTotal) {
			EventManager.TriggerEvent("disable-cursor");

			// With agents off, LateUpdate can set passenger heights directly each frame.
			foreach(CharacterManager cm in passengers)
				cm.agent.enabled = false;
		
			// A negative speed plays the clip backwards from time 1, e.g. travelDuration 8 going
			// down gives -0.125; going up starts at 0 and plays forward.
			travel.normalizedSpeed = 1.0f / travelDuration * direction;
			travel.normalizedTime = direction > 0 ? 0 : 1;
			travel.weight = 1f;
			travel.enabled = true;
			// Sample applies the starting pose in this frame instead of waiting for the next
			// animation update.
			animation.Sample();
			
			if(direction < 0)
				CameraRig.main.controls["Top"].weight = 0f;

			if(direction < 0) {
				EventManager.TriggerEvent("companion-umbrella-close");
				EventManager.TriggerEvent("elevator-movement-down-start");
			} else {
				EventManager.TriggerEvent("elevator-movement-up-start");
			}
		}
	}
	
	public void LateUpdate() {
		if(travel.enabled) {
			Vector3 euler = cameraControl.position;
			// Every value below depends only on normalizedTime (0 at the lower pose, 1 at the
			// upper), so a ride down passes through the same values in reverse.
			euler.y = Lerp.EaseInOut(35f, 10f, travel.normalizedTime, 0.25f, 0.5f);
			cameraControl.position = euler;
			
			elevationOffset.localEulerAngles = new Vector3(Lerp.EaseInOut(356.6f, 355, travel.normalizedTime, 0, 1), 0, 0);

			backdrop.renderer.material.SetFloat("_Albedo", Lerp.EaseInOut(1f, 0, travel.normalizedTime, 0, 0.5f));
			backlight.renderer.material.SetFloat("_Albedo", Lerp.EaseInOut(MuseumWeather.main.backlightIntensity, 0, travel.normalizedTime, 0, 0.5f));
			shadow.renderer.material.SetFloat("_Alpha", Lerp.EaseInOut(1f, 0, travel.normalizedTime, 0, 0.25f));
			cabLight.intensity = Lerp.EaseInOut(1f, 0, travel.normalizedTime, 0, 0.8f);
			
			// Keeps each passenger 0.2 above the platform because their agents are off during the
			// ride.
			foreach(CharacterManager cm in passengers) {
				euler = cm.transform.position;
				euler.y = platform.position.y + 0.2f;
				cm.transform.position = euler;
			}
		}
	}
	
	public void SnapToUpper() {
		// An empty array makes the passenger loop in LateUpdate do nothing, since no ride is in
		// progress.
		passengers = new CharacterManager[0];
		direction = 1;

		travel.normalizedSpeed = 1.0f / travelDuration * direction;
		travel.normalizedTime = 1f;
		travel.weight = 1f;
		travel.enabled = true;
		// Samples the top pose, runs LateUpdate once to apply camera and material values for time
		// 1, then stops the clip.
		animation.Sample();
		
		LateUpdate();
		travel.enabled = false;
		
		EventManager.TriggerEvent("museum-enter-upper");
		EventManager.TriggerEvent("companion-umbrella-open");
	}
	
	public void SnapToLower() {
		passengers = new CharacterManager[0];
		direction = -1;

		travel.normalizedSpeed = 1.0f / travelDuration * direction;
		travel.normalizedTime = 0f;
		travel.weight = 1f;
		travel.enabled = true;
		animation.Sample();
		
		LateUpdate();
		travel.enabled = false;
		
		EventManager.TriggerEvent("museum-enter-lower");
		EventManager.TriggerEvent("companion-umbrella-close");
	}
}
