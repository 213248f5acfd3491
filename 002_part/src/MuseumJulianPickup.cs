/*
 * Runs a scripted pickup: on "julian-pickup" it walks three characters to their marks with
 * avoidance off, suppresses actors, and locks the cursor, saving and the marker. When all three
 * arrive, SwoopIn saves with current-scene-name set, waits delayUntilPickup seconds, then shows
 * julian and plays the pickup clip. The OnPickup methods, reached through
 * MuseumJulianPickupEvents, move each character 1000 units up, and OnPickupEnd changes scene after
 * 4 seconds.
 */
using UnityEngine;
using System;
using System.Collections;

public class MuseumJulianPickup : MonoBehaviour {
	public MuseumJulianCircling circling;
	public Transform julian;
	public Transform umbrellas;
	public CharacterManager conway;
	public CharacterManager ezra;
	public CharacterManager shannon;
	public CharacterManager hound;
	public Transform conwayPosition;
	public Transform shannonPosition;
	public Transform houndPosition;
	public Transform ezraPosition;
	public float delayUntilPickup;

	[HideInInspector]
	public int passengersReady;

	public void Start() {
		EventManager.AddEventListener("stop-julian-circling", StopJulianCircling);
		EventManager.AddEventListener("julian-pickup", Initiate);
		
		// Both stay hidden until SwoopIn and TossUmbrellas turn them on.
		julian.gameObject.SetActive(false);
		umbrellas.gameObject.SetActive(false);
	}
	
	public void Initiate() {	
		passengersReady = 0;
		
		conway.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		shannon.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		hound.agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

		shannon.GetComponent<CharacterCompanion>().enabled = false;
		hound.GetComponent<CharacterCompanion>().enabled = false;

		// Each callback counts one of the three arrivals that OnPassengerInPosition waits for.
		conway.MoveTo(conwayPosition, new Action(OnPassengerInPosition));
		shannon.MoveTo(shannonPosition, new Action(OnPassengerInPosition));
		hound.MoveTo(houndPosition, new Action(OnPassengerInPosition));
		
		// A static flag, so it affects every Actor and not only those in this scene.
		Actor.suppressAll = true;
		EventManager.TriggerEvent("umbrella-disable");
		EventManager.TriggerEvent("disable-cursor");
		EventManager.TriggerEvent("disable-save");
		Marker.main.Lock();
	}
	
	public void TossUmbrellas() {
		umbrellas.gameObject.SetActive(true);
		
		// Without conway's umbrella enabled, the Umbrella1 renderers in the tossed group are
		// hidden.
		if(!conway.GetComponent<MuseumCharacterUmbrella>().umbrellaEnabled) {
			foreach(Renderer r in umbrellas.Find("Umbrella1").GetComponentsInChildren<Renderer>())
				r.enabled = false;
		}
		
		umbrellas.animation.Play("MuseumUmbrellaSpin");
	}
	
	public void OnPassengerInPosition() {
		passengersReady++;
		
		// 3 matches the three MoveTo calls in Initiate; the reset means further arrivals would
		// start a new count.
		if(passengersReady == 3) {
			StartCoroutine(SwoopIn());
			passengersReady = 0;
		}
	}
	
	public void OnPickupHound() {
		hound.agent.enabled = false;
		hound.transform.position = Vector3.up * 1000f;
		TossUmbrellas();
	}
	
	public void OnPickupConway() {
		// Moves the audio listener target to this object before conway is sent away.
		AudioManager.main.audioListenerTargetTransform = transform;
		conway.agent.enabled = false;
		conway.transform.position = Vector3.up * 1000f;
	}
	
	public void OnPickupEzra() {
		ezra.transform.position = Vector3.up * 1000f;
	}
	
	public void OnPickupShannon() {
		shannon.agent.enabled = false;
		shannon.transform.position = Vector3.up * 1000f;
	}
	
	public void OnPickupEnd() {
		StartCoroutine(TimeUtils.Delay(delegate() { SceneChangeManager.main.TravelToScene("JulianOverworld", false, false); }, 4f));
	}
	
	public void OnLightning() {
		EventManager.TriggerEvent("julian-lightning");
		MuseumWeather.main.TriggerLightning(0, 3f, 0, 0.5f);
	}
	
	public void StopJulianCircling() {
		StartCoroutine(ClearSkies());
	}
	
	public IEnumerator SwoopIn() {
		// The save runs before the wait, so the stored scene name is JulianCrashRecovery from this
		// point on.
		GameStateManager.main.SetGameVar("current-scene-name", "JulianCrashRecovery", true);
		GameStateManager.main.Save();
		
		yield return new WaitForSeconds(delayUntilPickup);
		julian.gameObject.SetActive(true);
		julian.animation.Play("MuseumJulianPickup");
	}
	
	public IEnumerator ClearSkies() {
		// Polls every 0.25 s until the circling pivot faces away from the camera, then moves it
		// 1000 units up.
		while(circling.julianInView)
			yield return new WaitForSeconds(0.25f);
		
		circling.transform.position = Vector3.up * 1000f;
	}
}
