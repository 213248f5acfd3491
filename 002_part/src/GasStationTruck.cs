/*
 * Runs the opening in which the truck drives in and Conway and the hound get out. Enter plays the
 * entry animation from the start at 0.75 speed; End jumps straight to its last frame. Both fire
 * the intro events. OnTruckStart parks Conway and the hound under the truck with their agents off
 * and locks the marker. OnTruckStop starts ConwayExitsTruck, which brings them out in stages.
 * LateUpdate rumbles the truck top and ties the truck's brightness to the horsehead's _Blend.
 */
using System.Collections;
using UnityEngine;

public class GasStationTruck : MonoBehaviour {
	
	protected Noise1 rumble;
	
	protected Transform truckTop;
	protected Transform truckBody;
	protected Transform truckLights;
	protected Transform truckLines;
	protected Transform truckWheels;
	
	protected Transform waypointTruck;
	protected Transform waypointInitial;
	protected Transform waypointDogInitial;
	
	protected Transform horsehead;
	
	protected Transform hound;

	protected GasStation gasStation;

	public GasStationTruck() {
	}
	
	public void Start() {
		rumble = new Noise1(2);
		rumble.samples[0] = 0f;
		rumble.samples[1] = 1f;

		truckTop = transform.Find("Truck/TruckTop");
		truckBody = truckTop.Find("TruckBody");
		truckLights = truckTop.Find("TruckLights");
		truckLines = truckTop.Find("TruckLines");
		truckWheels = transform.Find("Truck/TruckWheels");
		
		waypointTruck = transform.Find("/WaypointTruck");
		waypointInitial = transform.Find("/WaypointInitial");
		waypointDogInitial = transform.Find("/WaypointDogInitial");
		
		horsehead = transform.Find("/GasStation/Horsehead");
		gasStation = transform.Find("/GasStation").GetComponent<GasStation>();
		hound = transform.Find("/Hound");
		
		// At 0.75 speed an 8-second clip plays for about 10.7 seconds.
		animation["GasStationTruckEnter"].speed = 0.75f;
	}
	
	public void Enter() {
		animation.Rewind();
		animation.Play("GasStationTruckEnter");
		
		EventManager.TriggerEvent("scene-intro-animation-start");
	}
	
	public void End() {
		// Setting normalizedTime to 1 before Play lands the truck on the final pose of its entry.
		animation["GasStationTruckEnter"].normalizedTime = 1f;
		animation.Play();

		EventManager.TriggerEvent("scene-intro-animation-complete");
	}
	
	public void OnTruckStart() {
		// Agents are disabled before the teleport, since an enabled NavMeshAgent drives its
		// transform's position.
		GasStationConway.main.agent.enabled = false;

		// Conway stays 2.5 units under the truck waypoint until the exit sequence moves him out.
		GasStationConway.main.transform.position = waypointTruck.position + Vector3.down * 2.5f;

		Marker.main.Lock();
		
		hound.GetComponent<NavMeshAgent>().enabled = false;
		hound.GetComponent<Hound>().enabled = false;
		hound.position = waypointTruck.position + Vector3.down * 2.5f;
		
	}
	
	public void OnTruckStop() {
		animation.Stop();
		StartCoroutine(ConwayExitsTruck());
	}
	
	public void LateUpdate() {
		Vector3 localPosition = truckTop.localPosition;
		// The sample is mapped as (x × 2 − 1) × 0.015, so 0 gives −0.015 and 1 gives +0.015 on
		// local z.
		float rumbleOffset = (rumble.Linear(Time.time * 8f) * 2f - 1f) * 0.015f;
		localPosition.z = rumbleOffset;
		truckTop.localPosition = localPosition;

		// The lights take the plain value 1 − _Blend. At dusk, body, lines and wheels get half of
		// it: for example, _Blend 0.2 gives lights 0.8 and body 0.4.
		float albedo = 1f - horsehead.renderer.material.GetFloat("_Blend");
		truckLights.renderer.material.SetFloat("_Albedo", albedo);
		
		if (gasStation.isDusk) {
			albedo *= 0.5f;
		}
		
		truckBody.renderer.material.SetFloat("_Albedo", albedo);
		truckLines.renderer.material.SetFloat("_Albedo", albedo);
		truckWheels.renderer.material.SetFloat("_Albedo", albedo);
		
	}
	
	public IEnumerator ConwayExitsTruck () {
		// Timeline from the stop: the hound appears at 1 s, Conway at 1.25 s, the marker drops at
		// 1.5 s, control returns at 3.7 s and the completion event fires at 5.7 s.
		CharacterPlatformMovement c = GasStationConway.main.GetComponent<CharacterPlatformMovement>();
		
		yield return new WaitForSeconds(1f);
		hound.position = waypointTruck.position - Vector3.right * 0.5f;
		hound.rotation = waypointTruck.rotation;
		hound.GetComponent<NavMeshAgent>().enabled = true;
		hound.GetComponent<Hound>().enabled = true;

		yield return new WaitForSeconds(0.25f);
		GasStationConway.main.transform.position = waypointTruck.position + Vector3.right * 0.5f + Vector3.forward;
		GasStationConway.main.transform.rotation = waypointTruck.rotation;
		GasStationConway.main.agent.enabled = true;

		yield return new WaitForSeconds(0.25f);
		Marker.main.Drop(waypointInitial.position, true, true);
		// Conway's mobility is held at 0 from the marker drop until the unlock 2.2 seconds later.
		c.mobility = 0f;
		
		yield return new WaitForSeconds(2.2f);
		Marker.main.Unlock(false);
		c.mobility = 1f;
		
		yield return new WaitForSeconds(2f);
		EventManager.TriggerEvent("scene-intro-animation-complete");
	}
	
}
