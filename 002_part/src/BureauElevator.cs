/*
 * Runs a single elevator cab that serves queued passengers floor by floor, with a static `main`
 * instance that other components call into. Callers queue passengers with `QueuePassenger`, and
 * `Dispatch` sends the cab to the first passenger's start floor. `Call` closes the current door
 * and starts `MoveCab`, which animates the shared `elevation` value and opens the target door.
 * Opening the door starts `MovePassengers`, which drops off riders, boards waiting ones, picks the
 * next stop and calls `Call` again, or closes up when the queue is empty. `Update` copies
 * `elevation` onto the cab every frame, and door, reset and selection moments are broadcast
 * through `EventManager`.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BureauElevator : MonoBehaviour
{
	/// <summary>
	/// The first instance to wake becomes `main`, and later instances leave it unchanged.
	/// </summary>
	public static BureauElevator main;
	public Transform cameraTransform;
	public BureauElevatorFloor[] floors;
	public Transform elevatorLight;
	public Transform elevatorCab;
	public Transform[] collectTransforms;
	public Transform[] depositTransforms;
	public float interactiveTimeout = 5.0f;
	/// <summary>
	/// Floor the cab last stopped at. It is updated only when a move finishes, so during travel it
	/// still holds the departure floor.
	/// </summary>
	[HideInInspector] public int lastFloor;
	[HideInInspector] public int targetFloor;
	/// <summary>
	/// Single source of the cab's height. `Update` and the passenger code copy this value rather
	/// than reading the cab transform.
	/// </summary>
	[HideInInspector] public float elevation;
	/// <summary>
	/// True from the first `Dispatch` until the queue runs empty, and it stops `Dispatch` from
	/// starting a second trip.
	/// </summary>
	[HideInInspector] public bool isDispatching;
	[HideInInspector] public List<BureauElevatorPassenger> passengers;
	[HideInInspector] public int passengerCount;
	/// <summary>
	/// While set, the boarding wait in `MovePassengers` pauses and interactive timeouts stop
	/// counting down.
	/// </summary>
	[HideInInspector] public bool hold;

	// DEBUG
	public string debugState;

	public void Awake ()
	{
		if (!main) {
			main = this;
		}
	}
	
	// Use this for initialization
	public void Start ()
	{
		passengers = new List<BureauElevatorPassenger>();

		// Floors are numbered by array order, so floors[k].number is always k, and the code below
		// uses floor numbers as array indices.
		int n = 0;
		foreach (BureauElevatorFloor i in floors) {
			i.number = n++;
			i.upButton.gameObject.SetActive(false);
			i.downButton.gameObject.SetActive(false);
		}

		elevatorLight.renderer.enabled = false;
	}

	public void Reset ()
	{
		// These coroutines are stopped by name, which only affects runs started with the string
		// overload.
		StopCoroutine("MoveCab");
		StopCoroutine("MovePassengers");

		passengers = new List<BureauElevatorPassenger>();
		passengerCount = 0;
		lastFloor = 0;
		targetFloor = 0;
		elevation = 0.0f;
		isDispatching = false;
		hold = false;

		foreach (BureauElevatorFloor floor in floors) {
			// Forces each door fully shut at once rather than animating it.
			floor.UpdateDoor(0.0f);
			floor.isDoorOpen = false;
		}

		// Listeners reposition the party and clear their own elevator state in response.
		EventManager.TriggerEvent("elevator-reset");
	}

	// Update is called once per frame
	public void Update () {
		// The cab's y is driven entirely by `elevation`, and x and z are left as placed.
		Vector3 elevatorPosition = elevatorCab.position;
		elevatorPosition.y = elevation;
		elevatorCab.position = elevatorPosition;
	}

	public int ClosestFloor(float elevation)
	{
		// Returns the first floor (in array order) within 1 unit of the given height, or -1 if
		// none is. For example, 4.3 matches a floor at 4.0 but 5.2 matches nothing there.
		int retval = -1;
		foreach (BureauElevatorFloor floor in floors) {
			if (Mathf.Abs(floor.Elevation - elevation) < 1.0f) {
				retval = floor.number;
				break;
			}
		}
		return retval;
	}

	public bool SameFloor(float elevation)
	{
		// True when the height lies within 1 unit of the floor the cab is heading to or stopped
		// at.
		return targetFloor == ClosestFloor(elevation);
	}

	public BureauElevatorPassenger QueuePassenger(CharacterManager character, int targetFloor, Action fn = null)
	{
		BureauElevatorPassenger passenger = null;

		int startFloor = -1;
		// The start floor is found the same way as `ClosestFloor`, from the character's current
		// height.
		float elevation = character.transform.position.y;
		foreach (BureauElevatorFloor floor in floors) {
			if (Mathf.Abs(floor.Elevation - elevation) < 1.0f) {
				startFloor = floor.number;
				break;
			}
		}

		// A character between floors or already on the target floor is not queued: fn runs at once
		// and null is returned.
		if (startFloor >= 0 && startFloor != targetFloor) {
			passenger = new BureauElevatorPassenger();
			passenger.character = character;
			passenger.startFloor = startFloor;
			passenger.endFloor = targetFloor;
			passenger.isCollected = false;
			passenger.fn = fn;
			passengers.Add(passenger);

			// Lights the hall button for the travel direction, and `MoveCab` turns it off when the
			// cab leaves that floor.
			if (targetFloor > startFloor) {
				floors[startFloor].upButton.gameObject.SetActive(true);
			} else {
				floors[startFloor].downButton.gameObject.SetActive(true);
			}

			Dispatch();
		} else if (fn != null) {
			fn();
		}

		return passenger;
	}

	public BureauElevatorPassenger QueueInteractivePassenger(CharacterManager character, int targetFloor, Action fn = null)
	{
		BureauElevatorPassenger passenger = QueuePassenger(character, targetFloor, fn);
		// Interactive passengers are not auto-boarded; they board themselves within
		// `interactiveTimeout` seconds or are dropped from the queue.
		passenger.isInteractive = true;
		passenger.interactiveTimeout = interactiveTimeout;
		return passenger;
	}

	public void DequeuePassenger (CharacterManager character, Action fn = null)
	{
		foreach (BureauElevatorPassenger passenger in passengers) {
			if (passenger.character == character) {
				// An unboarded passenger is simply removed. A rider already aboard can't be
				// removed mid-ride, so it is redirected to the cab's current target floor instead.
				if (!passenger.isCollected) {
					passengers.Remove(passenger);
				}
				else {
					passenger.endFloor = targetFloor;
					if (fn != null) {
						passenger.fn = fn;
					}
				}
				// Only the first entry for this character is handled, and breaking here also
				// avoids continuing the loop after `Remove` changes the list.
				break;
			}
		}
	}

	public void ResetInteractiveTimeout ()
	{
		foreach (BureauElevatorPassenger passenger in passengers) {
			passenger.interactiveTimeout = interactiveTimeout;
		}
	}

	protected void Dispatch ()
	{
		// Only the head of the queue sets the first stop; later stops are chosen in
		// `MovePassengers`.
		if (!isDispatching && passengers.Count > 0) {
			Call(passengers[0].startFloor);
			isDispatching = true;
		}
	}

	protected void Call (int floorNumber)
	{
		// The door that may need closing is the one at the floor the cab is leaving, not at the
		// new target.
		BureauElevatorFloor floor = floors[lastFloor];
		targetFloor = floorNumber;

		if (floor.isDoorOpen) {
			StartCoroutine(floor.CloseDoor(delegate () {
				EventManager.TriggerEvent("elevator-close");
				// Started by name so that `Reset` can stop it.
				StartCoroutine("MoveCab");
			}));
		} else {
			StartCoroutine("MoveCab");
		}
	}

	protected IEnumerator MovePassengers ()
	{
		List<BureauElevatorPassenger> floorPassengers = new List<BureauElevatorPassenger>();

		// Reduced to -1, 0 or +1. It is 0 when `targetFloor` equals `lastFloor`, and then the
		// first waiting passenger below decides the direction.
		int direction = targetFloor - lastFloor;
		if (direction > 0) {
			direction = 1;
		}
		else if (direction < 0) {
			direction = -1;
		}

		// Get transforms and deposit passengers that need to exit

		debugState = "depost-passengers";

		foreach (BureauElevatorPassenger passenger in passengers) {
			if (passenger.isCollected && passenger.endFloor == lastFloor) {
				// Priority is each rider's distance from the floor position, set just before
				// sorting to order the exits.
				passenger.priority = Vector3.Distance(passenger.character.transform.position, floors[lastFloor].Position);
				floorPassengers.Add(passenger);
			}
		}
		floorPassengers.Sort();

		int i = 0;
		foreach (BureauElevatorPassenger passenger in floorPassengers) {
			Transform depositTransform;
			// The i-th exiting rider walks to the i-th deposit point, and any extras share the
			// last one. With 3 points and 5 riders, riders 4 and 5 both use point 3.
			if (i < depositTransforms.Length) {
				depositTransform = depositTransforms[i];
			} else {
				depositTransform = depositTransforms[depositTransforms.Length - 1];
			}
			passenger.character.agent.enabled = true;
			passenger.character.MoveTo(depositTransform, passenger.OnDeposited);
			// Decremented per exit with no matching increment in this class.
			passengerCount--;
			i++;
			yield return new WaitForSeconds(0.5f);
		}

		// Waits frame by frame until none of the exiting riders is still flagged collected.
		while (true) {
			debugState = "depost-passenger-loop";
			int undepositedPassengers = 0;
			foreach (BureauElevatorPassenger passenger in floorPassengers) {
				if (passenger.isCollected) {
					undepositedPassengers++;
				}
			}

			if (undepositedPassengers == 0) {
				break;
			}
			yield return null;
		}

		debugState = "remove-queued-passengers";

		foreach (BureauElevatorPassenger passenger in floorPassengers) {
			// Restores the navigation settings stored on the passenger before it stepped off.
			passenger.character.agent.obstacleAvoidanceType = passenger.avoidance;
			passenger.character.agent.walkableMask = passenger.walkableMask;
			passengers.Remove(passenger);
		}

		// Start collecting passengers

		debugState = "collect-passengers";

		floorPassengers.Clear();

		foreach (BureauElevatorPassenger passenger in passengers) {
			if (!passenger.isCollected && passenger.startFloor == lastFloor) {
				// A passenger whose end floor equals this floor counts as going down.
				int passengerDirection = passenger.endFloor - lastFloor > 0 ? 1 : -1;
				if (direction == 0) {
					direction = passengerDirection;
				}

				// Only passengers travelling in the cab's direction board now; the others wait for
				// a later stop in their direction.
				if (passengerDirection != direction) {
					continue;
				}

				passenger.priority = Vector3.Distance(passenger.character.transform.position, floors[lastFloor].Position);
				floorPassengers.Add(passenger);
			}
		}
		floorPassengers.Sort();

		foreach (BureauElevatorPassenger passenger in floorPassengers) {
			if (!passenger.isInteractive) {
				// Interactive passengers are skipped here because they board through their own
				// interaction.
				passenger.Collect();
				yield return new WaitForSeconds(0.5f);
			}
		}

		if (floorPassengers.Count > 0) {
			while (true) {
				if (!hold) {
					debugState = "collect-passengers-loop";
					int uncollectedPassengers = 0;
					foreach (BureauElevatorPassenger passenger in floorPassengers) {
						if (!passenger.isCollected) {
							if (passenger.isInteractive) {
								// Each frame without hold, an uncollected interactive passenger's
								// timeout drains by frame time toward 0. At 0 it no longer holds
								// the doors, so the default 5 seconds is how long they may take to
								// board.
								passenger.interactiveTimeout = Mathf.MoveTowards(passenger.interactiveTimeout, 0.0f, Time.deltaTime);
								if (passenger.interactiveTimeout > 0.0f) {
									uncollectedPassengers++;
								}
							}
							else {
								uncollectedPassengers++;
							}
						}
					}

					if (uncollectedPassengers == 0) {
						// Sent once everyone who will board has done so.
						EventManager.TriggerEvent("elevator-lock");
						break;
					}
				}
				yield return null;
			}
		}

		// Remove non-collected interactive passengers from queue

		foreach (BureauElevatorPassenger passenger in floorPassengers.ToArray()) {
			if (passenger.isInteractive && !passenger.isCollected) {
				passengers.Remove(passenger);
				floorPassengers.Remove(passenger);
			}
		}

		foreach (BureauElevatorPassenger p in floorPassengers) {
			debugState = "interactive-select-notify";
			if (p.isInteractive) {
				// One event prompts the floor choice for the whole group of interactive riders.
				EventManager.TriggerEvent("elevator-select");
				break;
			}
		}

		// Blocks until every boarded interactive rider has been made non-interactive, which the
		// floor commit does after setting their end floor.
		while (true) {
			debugState = "interactive-select-wait";
			bool isInteractive = false;
			foreach (BureauElevatorPassenger p in floorPassengers) {
				if (p.isInteractive) {
					isInteractive = true;
					break;
				}
			}

			if (!isInteractive) {
				break;
			}
			yield return null;
		}

		// Call pending output passengers

		foreach (BureauElevatorPassenger passenger in passengers) {
			// A rider whose end floor was changed to this very floor (for example by a commit or
			// `DequeuePassenger`) restarts the whole stop so they get off here before the cab
			// moves.
			if (passenger.isCollected && passenger.endFloor == lastFloor) {
				StartCoroutine(MovePassengers());
				yield break;
			}
		}

		if (passengers.Count > 0) {
			// Ground forces upward travel; Top forces downward travel.
			if (lastFloor == BureauElevatorFloor.Ground) {
				direction = 1;
			}
			if (lastFloor == BureauElevatorFloor.Top) {
				direction = -1;
			}

			// Stop flags are indexed by floor number, and this array has fixed room for 6 floors.
			bool[] stops = new bool[6];
			foreach (BureauElevatorPassenger passenger in passengers) {
				if (passenger.isCollected) {
					// Boarded riders need their destination. Waiting passengers are stops only if
					// they travel the cab's way.
					stops[passenger.endFloor] = true;
				} else if (passenger.Direction == direction) {
					stops[passenger.startFloor] = true;
				}
			}

			// Example: at floor 2 going up with a rider for 4 and an up-bound passenger waiting at
			// 3, the upward scan finds 3 first. A direction of 0 falls into the downward scan.
			stops[lastFloor] = false;
			int nextFloor = -1;
			if (direction > 0) {
				for (int n = lastFloor + 1; n < stops.Length; n++) {
					if (stops[n]) {
						nextFloor = n;
						break;
					}
				}
			} else {
				for (int n = lastFloor - 1; n >= 0; n--) {
					if (stops[n]) {
						nextFloor = n;
						break;
					}
				}
			}

			if (nextFloor == -1) {
				// With nothing ahead in the current direction, the cab heads for the first queued
				// passenger's end floor.
				nextFloor = passengers[0].endFloor;
			}

			Call(nextFloor);
		} else {
			StartCoroutine(floors[lastFloor].CloseDoor(delegate () {
				EventManager.TriggerEvent("elevator-close");
				isDispatching = false;
				elevatorLight.renderer.enabled = false;
				// Retries dispatch in case passengers were queued while the door was closing.
				Dispatch();
			}));
		}
		yield return null;
	}

	protected IEnumerator MoveCab ()
	{
		float startElevation = floors[lastFloor].Elevation;
		float endElevation = floors[targetFloor].Elevation;

		float delta = endElevation - startElevation;
		// The trip is split into an eased 2-unit start, a constant-speed middle of |delta| - 4
		// units and an eased 2-unit finish. For delta = 10 that is start to start+2, then start+8,
		// then end. When |delta| is 4 or less the middle loop does not run.
		float extra = Mathf.Abs(delta) - 4.0f;
		float direction = ((delta < 0) ? -1 : 1);

		if (targetFloor != lastFloor) {

			yield return new WaitForSeconds(0.2f);

			elevatorLight.renderer.enabled = false;
			if (direction > 0) {
				floors[lastFloor].upButton.gameObject.SetActive(false);
			} else if (direction < 0) {
				floors[lastFloor].downButton.gameObject.SetActive(false);
			}

			yield return new WaitForSeconds(0.2f);

			float time = 0.0f;
			while (time < 1.0f) {
				// At 0.6667 per second each eased phase lasts about 1.5 seconds.
				time += Time.deltaTime * 0.6667f;
				elevation = Lerp.EaseOut(startElevation, startElevation + direction * 2.0f, time, 0.0f, 1.0f);
				MoveCabUpdatePassengers();
				yield return null;
			}

			time = 0.0f;
			while (time < extra) {
				// The middle phase moves at 2 units per second.
				time = Mathf.MoveTowards(time, extra, Time.deltaTime * 2.0f);
				elevation = startElevation + direction * (2.0f + time);
				MoveCabUpdatePassengers();
				yield return null;
			}

			time = 0.0f;
			while (time <= 1.0f) {
				time += Time.deltaTime * 0.6667f;
				elevation = Lerp.EaseIn(endElevation - direction * 2.0f, endElevation, time, 0.0f, 1.0f);
				MoveCabUpdatePassengers();
				yield return null;
			}

			// Updated only after arrival, so the floor-button logic above still saw the departure
			// floor.
			lastFloor = targetFloor;
		}

		yield return new WaitForSeconds(0.2f);
		Vector3 lightPosition = elevatorLight.transform.position;
		lightPosition.y = elevation;
		// `direction` is +1 when the cab did not move, because delta of 0 is not negative, so the
		// light is also raised then.
		if (direction > 0) {
			lightPosition.y += 0.2f;
		}
		elevatorLight.transform.position = lightPosition;
		elevatorLight.renderer.enabled = true;

		yield return new WaitForSeconds(0.2f);
		MoveCabUpdatePassengers();

		StartCoroutine(floors[targetFloor].OpenDoor(delegate () {
			EventManager.TriggerEvent("elevator-open");
			// Started by name so that `Reset` can stop it; exchanging passengers begins only after
			// the door has fully opened.
			StartCoroutine("MovePassengers");
		}));
	}

	protected void MoveCabUpdatePassengers ()
	{
		foreach (BureauElevatorPassenger passenger in passengers) {
			// Boarded riders' heights follow the cab during travel, while their x and z stay where
			// they stood.
			if (passenger.isCollected) {
				Vector3 passengerPosition = passenger.character.transform.position;
				passengerPosition.y = elevation;
				passenger.character.transform.position = passengerPosition;
			}
		}
	}
}
