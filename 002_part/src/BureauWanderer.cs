/*
 * Moves a character between idle spots in a loop: it waits a random time, picks a new spot, walks
 * there and repeats. MoveToEndpoint picks the target. If the target is on another elevator floor,
 * the character walks to callPosition and queues on BureauElevator, and ExitedElevator finishes
 * the walk 2 seconds after the ride. currentEndpoint is shared by all these callbacks.
 */
using UnityEngine;
using System;
using System.Collections;

public class BureauWanderer : MonoBehaviour
{
	public Transform[] endpoints;
	public Transform darkEndpoint;
	public Transform callPosition;
	[HideInInspector]
	public Transform currentEndpoint;
	public float minEndpointIdleTime = 5;
	public float maxEndpointIdleTime = 15;
	
	protected CharacterManager manager;
	
	public void Start ()
	{
		manager = GetComponent<CharacterManager>();
		
		StartCoroutine(WaitAtEndpoint());
	}
	
	public void Update ()
	{
		// Keeps the call point at the character's own height, so the walk target stays level with
		// it.
		Vector3 wantedPos = callPosition.position;
		wantedPos.y = transform.position.y;
		callPosition.position = wantedPos;
	}

	public void MoveToEndpoint ()
	{
		Transform target;
		
		// Once the lighting blend passes halfway, darkEndpoint overrides the random choice.
		if (BureauLighting.main.blend > 0.5f)
			target = darkEndpoint;
		else
		{
			
			// The reroll loop below can only be sure of finding a different spot when there are at
			// least two.
			if (endpoints.Length < 2)
			{
				StartCoroutine(WaitAtEndpoint());
				return;
			}
			
			target = currentEndpoint;
			while (target == currentEndpoint)
				target = endpoints[(int)(UnityEngine.Random.value * endpoints.Length)];
		}
		
		currentEndpoint = target;
		
		int currentElevatorFloor = BureauElevator.main.ClosestFloor(transform.position.y);
		int targetElevatorFloor = BureauElevator.main.ClosestFloor(target.position.y);
		
		if (targetElevatorFloor != currentElevatorFloor)
			manager.MoveTo(callPosition, ArrivedAtElevator);
		else
			manager.MoveTo(currentEndpoint, ArrivedAtEndpoint);
	}

	public void ArrivedAtEndpoint ()
	{
		StartCoroutine(WaitAtEndpoint());
	}
	
	public void ArrivedAtElevator ()
	{
		BureauElevator.main.QueuePassenger(manager, BureauElevator.main.ClosestFloor(currentEndpoint.position.y), ExitedElevator);
	}
	
	public IEnumerator WaitAtEndpoint ()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(minEndpointIdleTime, maxEndpointIdleTime));
		MoveToEndpoint();
	}
	
	public void ExitedElevator ()
	{
		StartCoroutine(TimeUtils.Delay(
			delegate () { manager.MoveTo(currentEndpoint, ArrivedAtEndpoint); },
			2));
	}
}
