/*
 * Moves a bureau receptionist in response to event-bus events and toggles which interactions are
 * offered. A bell ring schedules the walk to the desk. Arrival unsuppresses the receptionist's
 * conversation actor, and exiting or checking on the clerks sends the receptionist away again.
 * Each handler flips the Actor suppress flags in step with the movement. If the storage collapse
 * condition is already saved when Start runs, the receptionist is placed at the desk at once and
 * the bell is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class BureauReceptionist : MonoBehaviour {
	
	public Transform enterEndpoint;
	public Transform exitEndpoint;
	public CharacterManager player;
	public Actor receptionistActor;
	public Actor bellActor;
	public List<Actor> grotesques;
	public AudioSource bellSound;
	
	/// <summary>
	/// Read from the same GameObject in Start, so every handler assumes Start has already run.
	/// </summary>
	protected CharacterManager manager;
	/// <summary>
	/// Cleared by the first bell ring, and nothing in this class sets it back to true.
	/// </summary>
	public bool receptionistAvailable = true;
	
	public void Start () {
		manager = GetComponent< CharacterManager >();
		EventManager.AddEventListener("receptionist-enter", OnEnter);
		EventManager.AddEventListener("receptionist-exit", OnExit);
		EventManager.AddEventListener("reception-ring-bell", OnBellRing);
		EventManager.AddEventListener("receptionist-goes-to-check-on-clerks", OnCheckOnClerks);
		EventManager.AddEventListener("end-receptionist-after-collapse-conversation", OnEndAfterCollapse);
		receptionistActor.suppress = true;
		if (GameStateManager.main.CheckCondition("storage-conway-collapsed")) {
			manager.SnapTo(enterEndpoint, true);
			bellActor.suppress = true;
			receptionistActor.suppress = false;
		}
	}
	
	public void OnEnter () {
		// The conversation actor stays suppressed until MoveTo calls OnArriveAtDesk on arrival.
		manager.MoveTo(enterEndpoint, OnArriveAtDesk);
		manager.LookAt(player.focus);
	}
	
	public void OnExit () {
		receptionistActor.suppress = true;
		manager.ClearLook();
		manager.MoveTo(exitEndpoint, null);
	}
	
	public void OnArriveAtDesk () {
		receptionistActor.suppress = false;
	}
	
	public void OnBellRing () {
		if ( receptionistAvailable ) {
			bellActor.suppress = true;
			receptionistAvailable = false;
			// The delays are nested: the bell sounds 0.5 s after the ring, and the receptionist
			// enters 5 s after that, 5.5 s in total.
			StartCoroutine(TimeUtils.Delay(delegate {
				bellSound.Play();
				StartCoroutine(TimeUtils.Delay(delegate {
					EventManager.TriggerEvent("receptionist-enter");
				}, 5));
			}, 0.5f));
		}
	}
	
	public void OnCheckOnClerks () {
		OnExit();
		bellActor.suppress = true;
		// The receptionist comes back after 30 s. The grotesques are suppressed for only 2 s, then
		// re-enabled with refreshed actions, and the TV is switched on.
		StartCoroutine(TimeUtils.Delay(delegate {
			OnEnter();
		}, 30.0f));
		foreach (Actor grotesque in grotesques) {
			grotesque.suppress = true;
		}
		StartCoroutine(TimeUtils.Delay(delegate {
			foreach (Actor grotesque in grotesques) {
				grotesque.suppress = false;
				grotesque.SetActions();
			}
			EventManager.TriggerEvent("tv-on");
		}, 2.0f));
	}
	
	void OnEndAfterCollapse () {
		// The scene goes to the overworld only after checkout. Cursor, saving and all actors are
		// switched off first, so nothing can be triggered during the 3 s wait.
		if ( GameStateManager.main.CheckCondition("bureau-checked-out") ) {
			EventManager.TriggerEvent("disable-cursor");
			EventManager.TriggerEvent("disable-save");
			Actor.suppressAll = true;
			StartCoroutine(TimeUtils.Delay(delegate {
				SceneChangeManager.main.LoadOverworld();
			}, 3.0f));
		}
	}
	
}
