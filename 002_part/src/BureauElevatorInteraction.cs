/*
 * Connects the player's party to `BureauElevator` through `EventManager` events. A call queues
 * every party member as an interactive passenger. Opening at the follower's floor enables the ride
 * prompt, and boarding walks them in. The floor-selection dialog sets `targetFloor`, and the
 * commit sends them there. `DepositPassengers` then keeps the camera on the cab until every
 * passenger's arrival callback has fired, announces the arrival and clears the flags. The
 * elevator's reset event triggers `HardReset` to clear everything and park at the cab's height.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BureauElevatorInteraction : MonoBehaviour
{
	public Actor callActor;
	public Actor rideActor;
	public TextAsset selectionDialog;
	public Transform selectionDialogPosition;
	public Transform cameraTransform;
	public Transform workaroundDepositTransform;

	[HideInInspector] public List<BureauElevatorPassenger> passengers;
	[HideInInspector] public bool passengersQueued;
	/// <summary>
	/// True from the door opening at the follower's floor until it closes or boarding locks.
	/// </summary>
	[HideInInspector] public bool elevatorWaiting;
	[HideInInspector] public bool passengersBoarded;
	/// <summary>
	/// Incremented by each passenger's arrival callback and compared with the passenger count to
	/// detect arrival.
	/// </summary>
	[HideInInspector] public int passengersDeposited;
	/// <summary>
	/// The floor the party is on or headed to. It starts at 0 and is changed only by the
	/// floor-selection events.
	/// </summary>
	[HideInInspector] public int targetFloor;

	private bool isInside;

	public bool isDoorOpen {
		get {
			// True only when the elevator is serving this component's floor and that floor's door
			// is open.
			return BureauElevator.main.targetFloor == targetFloor && BureauElevator.main.floors[BureauElevator.main.targetFloor].isDoorOpen;
		}
	}

	public void Start ()
	{
		EventManager.AddEventListener("elevator-call-up", OnCallUp);
		EventManager.AddEventListener("elevator-call-down", OnCallDown);
		EventManager.AddEventListener("elevator-open", OnOpen);
		EventManager.AddEventListener("elevator-close", OnClose);
		EventManager.AddEventListener("elevator-board", OnBoard);
		EventManager.AddEventListener("elevator-lock", OnLock);
		EventManager.AddEventListener("elevator-select", OnSelect);
		EventManager.AddEventListener("elevator-select-ground", OnSelectGround);
		EventManager.AddEventListener("elevator-select-one", OnSelectOne);
		EventManager.AddEventListener("elevator-select-two", OnSelectTwo);
		EventManager.AddEventListener("elevator-select-three", OnSelectThree);
		EventManager.AddEventListener("elevator-select-four", OnSelectFour);
		EventManager.AddEventListener("elevator-select-five", OnSelectFive);
		EventManager.AddEventListener("elevator-select-commit", OnSelectCommit);

		rideActor.suppress = true;

		SetCallActions();
		SetNavTargeting();

		if (!GameStateManager.main.CheckCondition("bureau-elevator-active")) {
			// The listeners above are registered before the object may be switched off here.
			gameObject.SetActive(false);
		}

		EventManager.AddEventListener("activate-elevator", delegate () {
			gameObject.SetActive(true);
		});
		EventManager.AddEventListener("elevator-reset", HardReset);
	}
	
	public void Update ()
	{
		// The call prompt is hidden while a call is pending or the door is already open here.
		callActor.suppress = passengersQueued || isDoorOpen;
		// The ride prompt shows only while a call is pending, the cab is waiting at the follower's
		// floor and nobody has boarded yet.
		rideActor.suppress = !passengersQueued || !elevatorWaiting || passengersBoarded;
	}

	public void Reset ()
	{
		Marker.main.Unlock(false);
		elevatorWaiting = false;
		passengersQueued = false;
		passengersBoarded = false;
		passengersDeposited = 0;
	}

	public void HardReset ()
	{
		rideActor.suppress = true;
		SetCallActions();
		SetNavTargeting();

		targetFloor = 0;
		Marker.main.Unlock(false);
		elevatorWaiting = false;
		passengersQueued = false;
		passengersBoarded = false;
		passengersDeposited = 0;

		Vector3 p = cameraTransform.position;
		// After an elevator reset `elevation` is 0, so the camera and this object return to that
		// height.
		p.y = BureauElevator.main.elevation;
		cameraTransform.position = p;

		p = transform.position;
		p.y = BureauElevator.main.elevation;
		transform.position = p;

		passengers = new List<BureauElevatorPassenger>();
		StopCoroutine("CollectPassengers");
		StopCoroutine("DequeuePassengers");
		StopCoroutine("DepositPassengers");
	}

	public void SetCallActions ()
	{
		ActorAction callUpAction = callActor.Find("CallUp");
		ActorAction callDownAction = callActor.Find("CallDown");
		// At the top floor the up call gets the "nil" condition and the down call gets it at the
		// ground floor; all other cases get an empty condition.
		callUpAction.condition = targetFloor == BureauElevatorFloor.Top ? "nil" : string.Empty;
		callDownAction.condition = targetFloor == BureauElevatorFloor.Ground ? "nil" : string.Empty;
		callActor.SetDirty();
	}

	public void SetNavTargeting ()
	{
		// Only the current floor's nav target stays active; every other floor's is switched off
		// first.
		BureauElevatorFloor targetControlFloor = BureauElevator.main.floors[targetFloor];
		foreach (BureauElevatorFloor controlFloor in BureauElevator.main.floors) {
			if (controlFloor.navTarget != null) {
				controlFloor.navTarget.gameObject.SetActive(false);
			}
		}
		if (targetControlFloor.navTarget != null) {
			targetControlFloor.navTarget.gameObject.SetActive(true);
		}
	}

	public void Call (int floor)
	{
		CharacterManager leader = Marker.main.follower.GetComponent<CharacterManager>();
		// The party is built from the character the marker's follower belongs to.
		CharacterManager[] party = CharacterCompanion.GetParty(leader);
		passengers = new List<BureauElevatorPassenger>();
		
		foreach (CharacterManager character in party) {
			// Each callback counts one arrival toward `DepositPassengers`' completion check.
			BureauElevatorPassenger passenger = BureauElevator.main.QueueInteractivePassenger(character, floor, delegate () {
				passengersDeposited++;
			});
			passengers.Add(passenger);
		}

		passengersQueued = true;
	}

	public void OnCallUp ()
	{
		Call(BureauElevatorFloor.Top);
	}
	
	public void OnCallDown ()
	{
		Call(BureauElevatorFloor.Ground);
	}

	public void OnOpen ()
	{
		// Compares the follower's height with the floor the elevator stopped at.
		if (BureauElevator.main.SameFloor(Marker.main.follower.transform.position.y)) {
			elevatorWaiting = true;
		}

		Workaround();
	}

	public void OnClose ()
	{
		// The local variable shadows the field and holds the floor nearest this object's height.
		int targetFloor = BureauElevator.main.ClosestFloor(transform.position.y);
		elevatorWaiting = false;
		// When the door closes at this floor before the party boarded, the pending call is
		// dropped.
		if (passengersQueued && !passengersBoarded && BureauElevator.main.lastFloor == targetFloor) {
			StartCoroutine("DequeuePassengers");
		}
	}
	
	public void OnBoard ()
	{
		Marker.main.Lock();
		passengersBoarded = true;
		StartCoroutine("CollectPassengers");
	}
	
	public void OnLock ()
	{
		elevatorWaiting = false;
	}

	public void OnSelect ()
	{
		DialogManager.LoadAndStartConversation(selectionDialog, selectionDialogPosition.position);
	}

	public void OnSelectGround ()
	{
		if (isInside) {
			EventManager.TriggerEvent("go-outside");
		}
		isInside = false;
		targetFloor = BureauElevatorFloor.Ground;
	}
	
	public void OnSelectOne ()
	{
		if (!isInside) {
			EventManager.TriggerEvent("go-inside");
		}
		isInside = true;
		targetFloor = BureauElevatorFloor.One;
	}
	
	public void OnSelectTwo ()
	{
		if (!isInside) {
			EventManager.TriggerEvent("go-inside");
		}
		isInside = true;
		targetFloor = BureauElevatorFloor.Two;
	}
	
	public void OnSelectThree ()
	{
		if (!isInside) {
			EventManager.TriggerEvent("go-inside");
		}
		isInside = true;
		targetFloor = BureauElevatorFloor.Three;
	}
	
	public void OnSelectFour ()
	{
		if (!isInside) {
			EventManager.TriggerEvent("go-inside");
		}
		isInside = true;
		targetFloor = BureauElevatorFloor.Four;
	}
	
	public void OnSelectFive ()
	{
		if (!isInside) {
			EventManager.TriggerEvent("go-inside");
		}
		isInside = true;
		targetFloor = BureauElevatorFloor.Five;
	}

	public void OnSelectCommit ()
	{
		foreach (BureauElevatorPassenger passenger in passengers) {
			// Setting `isInteractive` to false releases the elevator's wait for the floor choice,
			// and the new end floor becomes a stop.
			passenger.endFloor = targetFloor;
			passenger.isInteractive = false;
		}
		StartCoroutine("DepositPassengers");
	}

	public IEnumerator CollectPassengers ()
	{
		foreach (BureauElevatorPassenger passenger in passengers) {
			CharacterCompanion follower = passenger.character.GetComponent<CharacterCompanion>();
			if (follower != null) {
				// Following is turned off during the ride and turned back on in
				// `DepositPassengers`.
				follower.enabled = false;
			}
			passenger.Collect();
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	public IEnumerator DequeuePassengers ()
	{
		foreach (BureauElevatorPassenger passenger in passengers) {
			if (!passenger.isCollected) {
				// If any passenger never boarded, the call flag is cleared after half a second,
				// which shows the call prompt again.
				yield return new WaitForSeconds(0.5f);
				passengersQueued = false;
				break;
			}
		}
	}

	public IEnumerator DepositPassengers ()
	{
		SetCallActions();
		SetNavTargeting();
		while (true) {
			Vector3 p = cameraTransform.position;
			p.y = BureauElevator.main.elevation;
			cameraTransform.position = p;

			p = transform.position;
			p.y = BureauElevator.main.elevation;
			transform.position = p;

			// Arrival is complete when every queued party member has reported arriving.
			if (passengersDeposited == passengers.Count) {
				foreach (BureauElevatorPassenger passenger in passengers) {
					CharacterCompanion follower = passenger.character.GetComponent<CharacterCompanion>();
					if (follower != null) {
						follower.enabled = true;
					}
				}
				EventManager.TriggerEvent("elevator-arrive");
				// The floor number is appended, so floor 3 gives "elevator-arrive-3".
				EventManager.TriggerEvent("elevator-arrive-" + targetFloor);
				yield return new WaitForSeconds(1.0f);
				Reset();
				break;
			}
			yield return null;
		}
	}

	public void Workaround ()
	{
		foreach (BureauElevatorPassenger passenger in passengers) {
			// For each party member not within 1 unit of the elevator's stop floor, this snaps
			// them to the cab's height, toggles the agent to re-place it and walks them to a set
			// point. Reaching it counts as arrival.
			if (!BureauElevator.main.SameFloor(passenger.character.transform.position.y)) {
				Debug.Log("BureauElevatorInteraction.Workaround " + passenger.character.gameObject.name);
				Vector3 p = passenger.character.transform.position;
				p.y = BureauElevator.main.elevation;
				passenger.character.transform.position = p;
				passenger.character.agent.enabled = false;
				passenger.character.agent.enabled = true;
				passenger.character.MoveTo(workaroundDepositTransform, delegate () {
					passengersDeposited++;
				});
			}
		}
	}
}
