/*
 * Records one character's elevator trip: start and end floors, state flags, a priority for sorting
 * and a callback for arrival. Collect walks the character to the cab slot that matches the current
 * passenger count. It saves the agent's avoidance type and walkable mask before changing them.
 * OnCollected turns the agent off once the character arrives, and OnDeposited clears the collected
 * flag and runs the callback.
 */
using System;
using UnityEngine;

[Serializable]
public class BureauElevatorPassenger : IComparable
{
	public int Direction
	{
		get
		{
			// Gives the sign of the trip: floor 3 to floor 1 gives -1, and a trip that stays on
			// one floor gives 0.
			int direction = endFloor - startFloor;

			if(direction > 0)
			{
				direction = 1;
			}
			else
			if(direction < 0)
			{
				direction = -1;
			}

			return direction;
		}
	}	

	public CharacterManager character;
	public UnityEngine.ObstacleAvoidanceType avoidance;

	public int walkableMask;
	public int startFloor;
	public int endFloor;
	public bool isCollected;
	public bool isInteractive;
	public float interactiveTimeout;
	public float priority;
	public Action fn;

	public void Collect()
	{
		if(isInteractive)
		{
			// An interactive passenger's timeout is set to infinity once collection starts.
			interactiveTimeout = Mathf.Infinity;
		}

		Transform target;
		BureauElevator elevator = BureauElevator.main;

		// Slot index equals the current passenger count; when every slot is taken, extra
		// passengers share the last one.
		if(elevator.passengerCount < elevator.collectTransforms.Length)
		{
			target = elevator.collectTransforms[elevator.passengerCount];
		}
		else
		{
			target = elevator.collectTransforms[elevator.collectTransforms.Length - 1];
		}

		// The original avoidance and mask are stored here before being overridden.
		avoidance = character.agent.obstacleAvoidanceType;
		character.agent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;

		walkableMask = character.agent.walkableMask;
		NavMeshUtils.EnableLayer(character.agent, NavMeshLayer.Conditional);

		character.MoveTo(target, OnCollected);

		// The count rises when the walk starts, not when it ends, so the next passenger called
		// gets the next slot.
		elevator.passengerCount++;
	}

	public void Deposit()
	{
	}

	public void OnCollected()
	{
		isCollected = true;
		character.agent.enabled = false;
	}

	public void OnDeposited()
	{
		isCollected = false;

		if(fn != null)
		{
			fn();
		}
	}

	public int CompareTo(object other)
	{
		// Sorts passengers by ascending priority.
		return priority.CompareTo((other as BureauElevatorPassenger).priority);
	}
}
