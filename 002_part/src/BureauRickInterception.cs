/*
 * Stages the interception scene in the bureau. Entering the trigger starts Rick's conversation,
 * suppresses every actor and locks the marker. The conversation's end event undoes this and makes
 * Rebecca the active actor. The runaround events then leave exactly one of Ed, Rebecca, Ellen or
 * Lula unsuppressed. Lula's conversation events make her desk worker watch Conway's target and, at
 * the end, turn saving back on. The bureau-intercepted-by-rick condition decides whether Rick
 * appears and whether Lula starts suppressed.
 */
using UnityEngine;

public class BureauRickInterception : MonoBehaviour {

	public BureauStandingWorker rickWorker;
	public TextAsset conversationXmlFile;
	public Actor rebeccaActor;
	public Actor edActor;
	public Actor ellenActor;
	public Actor lulaActor;
	public BureauDeskWorker lulaWorker;
	public Transform conwayLookTarget;
	public BureauWorkerTrigger watchTrigger;
	
	void Start () {
		
		// Reverses what OnTriggerEnter set. Saving stays disabled here and is turned back on only
		// by OnEndLulaConversation.
		EventManager.AddEventListener("end-rick-interception-conversation", delegate {
			Actor.suppressAll = false;
			Marker.main.Unlock(false);
			EventManager.TriggerEvent("disable-save");
			OnActivateRebecca();
		});
		
		watchTrigger.suppress = true;
		
		rebeccaActor.suppress = true;
		edActor.suppress = true;
		ellenActor.suppress = true;
		// After an earlier interception Lula remains available. Otherwise only the runaround
		// events unsuppress her.
		if ( !GameStateManager.main.CheckCondition("bureau-intercepted-by-rick") ) {
			lulaActor.suppress = true;
		}
		
		if ( !GameStateManager.main.CheckCondition("bureau-intercepted-by-rick") ) {
			rickWorker.gameObject.SetActive(true);
		}
		else {
			rickWorker.gameObject.SetActive(false);
		}
		
		EventManager.AddEventListener("bureau-runaround-ed", OnActivateEd);
		EventManager.AddEventListener("bureau-runaround-rebecca", OnActivateRebecca);
		EventManager.AddEventListener("bureau-runaround-ellen", OnActivateEllen);
		EventManager.AddEventListener("bureau-runaround-lula", OnActivateLula);
		
		EventManager.AddEventListener("bureau-start-lula-conversation", OnStartLulaConversation);
		EventManager.AddEventListener("bureau-end-lula-conversation", OnEndLulaConversation);
	}
	
	void OnTriggerEnter (Collider other) {
		// Reacts only to the player, and only while the interception condition is not yet set.
		if ( other.tag == "Player" && !GameStateManager.main.CheckCondition("bureau-intercepted-by-rick") ) {
			rickWorker.watchTarget = other.transform;
			rickWorker.isWatching = true;
			// The conversation is anchored 3.5 units above Rick's position.
			DialogManager.LoadAndStartConversation(conversationXmlFile, rickWorker.transform.position + new Vector3(0, 3.5f, 0), 0, false, false);
			Actor.suppressAll = true;
			Marker.main.Lock();
		}
	}
	
	void OnActivateRebecca () {
		edActor.suppress = true;
		ellenActor.suppress = true;
		lulaActor.suppress = true;
		rebeccaActor.suppress = false;
	}
	
	void OnActivateEd () {
		rebeccaActor.suppress = true;
		ellenActor.suppress = true;
		lulaActor.suppress = true;
		edActor.suppress = false;
	}
	
	void OnActivateEllen () {
		edActor.suppress = true;
		rebeccaActor.suppress = true;
		lulaActor.suppress = true;
		ellenActor.suppress = false;
	}
	
	void OnActivateLula () {
		edActor.suppress = true;
		ellenActor.suppress = true;
		rebeccaActor.suppress = true;
		lulaActor.suppress = false;
	}
	
	void OnStartLulaConversation () {
		lulaWorker.Watch(conwayLookTarget);
	}
	
	/// <summary>
	/// Besides turning saving back on, this keeps the watch trigger suppressed and returns Lula's
	/// gaze after her random delay.
	/// </summary>
	void OnEndLulaConversation () {
		EventManager.TriggerEvent("enable-save");
		watchTrigger.suppress = true;
		lulaWorker.Unwatch();
	}
}
