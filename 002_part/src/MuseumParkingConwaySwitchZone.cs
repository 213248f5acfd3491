using UnityEngine;
using System.Collections;

public class MuseumParkingConwaySwitchZone : MonoBehaviour
{
	public CharacterManager conway;
	public CharacterManager ezra;
	public MuseumParkingEzraPlay ezraPlay;
	public Transform cameraActor;
	public Transform conwayTruckPosition;
	
	bool hasPlayer;
	
	float timer;

	public float timeoutBeforeSwitch = 1f;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == ezra.gameObject)
		{
			hasPlayer = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject == ezra.gameObject)
		{
			hasPlayer = false;
		}
	}
	
	void Update()
	{
		// The timer is reset only in SwitchToConway, so leaving the zone pauses progress, and it
		// resumes on re-entry. With a 1 s timeout, 0.5 s puts the camera midway between the two.
		if(MuseumParkingEzraSwitchZone.isEzra && hasPlayer)
		{
			// Timeout
			timer = Mathf.MoveTowards(timer, timeoutBeforeSwitch, Time.deltaTime);

			// Move camera actor towards conway
			cameraActor.position = Vector3.Lerp(ezra.transform.position, conway.transform.position, timer / timeoutBeforeSwitch);
			
			// Check if complete
			if(timer == timeoutBeforeSwitch)
			{
				// The coroutine runs synchronously up to its first yield, so isEzra and the timer
				// are cleared before the next Update can start a second switch.
				StartCoroutine(SwitchToConway());
			}
		}
	}
	
	IEnumerator SwitchToConway()
	{
		// Reset timing
		timer = 0;
		
		// Move to camera to conway
		cameraActor.parent = conway.transform;
		// Parented at Conway's origin so the camera follows Conway from here on.
		cameraActor.localPosition = Vector3.zero;
		
		// Switch bools
		MuseumParkingEzraSwitchZone.isEzra = false;
		
		// Clear pathfinding
		conway.ClearMove();
		
		// Wait for a second
		yield return new WaitForSeconds(1f);
		
		// Go into ezra play mode
		ezraPlay.enabled = true;
		
		// Assign marker to Conway
		Marker.main.follower = conway.GetComponent<UnityEngine.NavMeshAgent>();
		
		// Set tags
		conway.gameObject.tag = "Player";
		// Scripts such as MuseumUpperDwellingVisit check the "Player" tag, so tags are swapped
		// before the switch events fire.
		ezra.gameObject.tag = "Untagged";
		
		// Wander speed
		conway.platform.maxSpeed = 5;
		// Sets Conway's wander speed and run threshold, the last steps before the switch events
		// fire.
		conway.platform.runThreshold = 2;
		
		// Make actors dirty
		EventManager.TriggerEvent("set-all-actors-dirty");
		
		// Fire event queue to trigger switch
		EventManager.TriggerEvent("switch-player");
	}
}
