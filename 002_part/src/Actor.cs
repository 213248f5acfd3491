using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// Drives one interaction point. Trigger contacts are gathered each physics step, and the action
/// menu is rebuilt when the player arrives or leaves or when an event marks actors dirty. Only one
/// Actor at a time may own the player, through Actor.current.
/// </summary>
public class Actor : MonoBehaviour {
	public static Actor current = null;
	public static string markerTag = "Marker";
	public static string playerTag = "Player";
	public static bool suppressAll = false;
	/// <summary>
	/// Static, so one change marks every Actor for a refresh in the same frame. LateUpdate clears
	/// it once all Updates have read it.
	/// </summary>
	public static bool dirty = false;
	
	public GameObject modalPrefab;
	
	// Modal settings
	public ModalLocking modalLocking = ModalLocking.Free;
	public ModalPlacement modalPlacement = ModalPlacement.Center;
	public float modalDepthBias = 0f;
	public Transform modalAlignment = null;
	public int mask = -1;
	
	// Labels
	public List<ActorLabel> labels;
	
	// Tracking settings
	public Transform follow;
	public Renderer bounds;
	
	// Targeting
	public bool lockOrigin = false;
	
	// Activation
	public float delay = 0f;
	
	[HideInInspector] public ActionModal modal = null;
	[HideInInspector] public ActorAction activeAction = null;
	[HideInInspector] public bool havePlayer = false;
	[HideInInspector] public bool haveMarker = false;
	[HideInInspector] public bool modalEnabled = false;
	[HideInInspector] public bool suppress = false;
	[HideInInspector] public ActorAction[] actions = null;
	
	protected bool pendingAction = false;
	protected string pendingActionName = null;
	protected bool fixedDirty = false;
	protected bool forceTrigger = false;
	protected bool hadMarkerPreviousFrame = false;
	protected bool hadPlayerPreviousFrame = false;
	protected float delayTime = 0f;
	
	/// <summary>
	/// The tags are reassigned here so every Actor uses these values even if a statics field was
	/// changed elsewhere.
	/// </summary>
	public void Awake() {
		playerTag = "Player";
		markerTag = "Marker";
		
		// Create the action modal as a child of this GameObject
		GameObject o;
		if(modalPrefab != null) {
			o = (GameObject)Instantiate(modalPrefab);
		} else {
			o = (GameObject)Instantiate(Resources.Load("ActionModal", typeof(GameObject)));
		} 
		
		o.name = "ActionModal";
		o.transform.parent = transform;
		o.transform.position = transform.position;
		modal = o.GetComponent<ActionModal>();
		
		// Set the layer/mask for proper culling
		foreach(Primitive p in o.GetComponentsInChildren<Primitive>()) {
			p.mask = mask;
		}
		
		// Start with no actions
		actions = new ActorAction[0];
	}
	
	public void Start() {
		// Configure the actor actions
		SetActions();
		
		// Set all Actors dirty whenever an event is triggered
		if(EventManager.main != null) {
			// Event callbacks only set fixedDirty. The refresh happens in the next FixedUpdate,
			// then the next Update.
			EventManager.AddEventListener("set-all-actors-dirty", SetDirty, false);
		}
	}
	
	public void Update() {
		// Update whether the Actor is tracking the protagonist or not
		if(follow) {
			if(lockOrigin) {
				modal.transform.position = follow.position;
			} else {
				transform.position = follow.position;
			}
		}
		
		// Update the Actor action state based on the protagonist's presence
		if(havePlayer && !hadPlayerPreviousFrame || !havePlayer && hadPlayerPreviousFrame) {
			dirty = true;
			// Start the delay from 0 when the player enters the actor trigger area
			delayTime = 0f;
		}
		
		// Update the Actor action "enabled-ness" based on whether any active action has just been completed
		if(dirty) {
			SetActions();
			if(havePlayer && !activeAction && modal.icons.Count > 0) {
				modalEnabled = true;
			} else {
				modalEnabled = false;
			}
		}
		
		// Sync the settings of the modal with the actor
		modal.locking = modalLocking;
		modal.placement = modalPlacement;
		modal.depthBias = modalDepthBias;
		
		// Position the modal outside the bounds of the target
		if(bounds) {
			Bounds b;
			Vector3 offset = Vector3.zero;
			
			switch(modal.placement) {
			case ModalPlacement.Above:
				offset = Vector3.up;
				break;
			case ModalPlacement.Below:
				offset = -Vector3.up;
				break;
			case ModalPlacement.Right:
				offset = Vector3.right;
				break;
			case ModalPlacement.Left:
				offset = -Vector3.right;
				break;
			}
			// First transform the local offset into the camera's projective space
			// where the magnitude of any given axis is independent of the camera's
			// orientation
			offset = Camera.main.transform.TransformDirection(offset);
			
			b = bounds.bounds;
			
			// Then scale by the extents of the axis in world space
			offset.x *= b.extents.x + 0.25f;
			offset.y *= b.extents.y + 0.25f;
			offset.z *= b.extents.z + 0.25f;
			
			modal.transform.position = b.center + offset;
		}
		
		// Sync the text in the modal to match the label if it hasn't been suppressed
		modal.text = GetLabelText();
		
		modal.alignment = modalAlignment;
		
		// If a modal option has been selected, start the action
		if(pendingAction) {
			// A menu pick needs the player in the trigger. Trigger() sets forceTrigger so
			// event-driven actions run without the player.
			if(havePlayer || forceTrigger) {
				foreach(ActorAction a in actions) {
					if(a.action == pendingActionName) {
						// Pause the game, disable the modal, and lock the player's control
						Actor.current = this;
						// Actor.current is set before the lock event, so listeners already see the
						// owner and every other Actor hides its modal.
						EventManager.TriggerEvent("actor-lock");
						modalEnabled = false;
						activeAction = a;
						activeAction.enabled = true;
						activeAction.Lock();
						
						SendMessage("OnActionLock", activeAction.action, SendMessageOptions.DontRequireReceiver);
						break;
					}
				}
			}
		}
		
		// MoveTowards clamps to delay, so the exact equality below is reached. Its timer restarts
		// on every enter or exit.
		delayTime = Mathf.MoveTowards(delayTime, delay, Time.deltaTime);
		
		// Show the modal if the Actor has an action and the modal isn't already visible
		if(suppress || suppressAll) {
			modal.visible = false;
		} else if(Actor.current == null) {
			if(modalEnabled && !modal.visible && delayTime == delay) {
				modal.visible = true;
			} else if(!modalEnabled && modal.visible) {
				modal.visible = false;
			}
		} else {
			modal.visible = false;
		}
		
		// Reset some transient state variables
		pendingAction = false;
		pendingActionName = null;
		
		hadMarkerPreviousFrame = haveMarker;
		hadPlayerPreviousFrame = havePlayer;
	}
	
	public void LateUpdate() {
		dirty = false;
	}
	
	/// <summary>
	/// Presence is cleared every physics step. OnTriggerStay sets it again right after while the
	/// collider still overlaps, so leaving shows up in the next Update.
	/// </summary>
	public void FixedUpdate() {
		// Reset any physics detection systems
		haveMarker = false;
		havePlayer = false;
		
		// Add any dirty sources from the fixed update
		if(fixedDirty) {
			fixedDirty = false;
			dirty = true;
		}
	}
	
	public void SetDirty() {
		fixedDirty = true;
	}
	
	public void Trigger(string a) {
		pendingAction = true;
		pendingActionName = a;
		forceTrigger = true;
	}
	
	public void Release() {
		if(activeAction) {
			SendMessage("OnActionRelease", activeAction.action, SendMessageOptions.DontRequireReceiver);
			
			activeAction.enabled = false;
			activeAction = null;
			
			// Clear the Actor ownership
			if(Actor.current == this) {
				Actor.current = null;
			}
			
			// Update the available actions
			SetActions();
			
			if(havePlayer && !modalEnabled && modal.icons.Count > 0) {
				modalEnabled = true;
			}
			// Marks the state dirty so every Actor refreshes, because this one's release may have
			// changed the game state.
			fixedDirty = true;
			
			// Unlock the player from the actor
			EventManager.TriggerEvent("actor-release");
		}
	}
	
	public void OnTriggerStay(Collider other) {
		if(enabled) {
			if(other.tag == markerTag) {
				haveMarker = true;
			}
		
			if(other.tag == playerTag) {
				// Disable the overlay if the player can already control the character
				havePlayer = true;
			}
		}
	}
	
	public void OnTriggerEnter(Collider other) {
	}

	public void OnTriggerExit(Collider other) {
	}
	
	// Get a callback from the modal window when an option is selected
	public void OnModalAction(string a) {
		pendingAction = true;
		pendingActionName = a;
	}
	
	/// <summary>
	/// Only actions whose condition passes are kept. The modal is rebuilt only when the set
	/// changes, not when the order changes.
	/// </summary>
	public void SetActions() {
		bool allActionsChanged = false;
		
		// Enable any active actions
		List<ActorAction> actionList = new List<ActorAction>();
		foreach(ActorAction a in GetComponents<ActorAction>()) {
			if(a.IsActive) {
				actionList.Add(a);
			}
		}
		
		if(actions.Length != actionList.Count) {
			allActionsChanged = true;
		} else {
			foreach(ActorAction a in actions) {
				if(!actionList.Contains(a)) {
					allActionsChanged = true;
					break;
				}
			}
		}
		
		actions = actionList.ToArray();
		
		if(allActionsChanged) {
			// Update the modal overlay
			modal.ClearActions();
			foreach(ActorAction a in actions) {
				// Reset disabled actions
				if(!activeAction == a) {
					a.enabled = false;
				}
				
				modal.AddAction(a.action, a.icon, gameObject);
			}
		}
	}
	
	/// <summary>
	/// The first label whose condition passes wins, and an empty condition always matches. With no
	/// match the result is empty text.
	/// </summary>
	public string GetLabelText() {
		foreach(ActorLabel l in labels) {
			if(l.condition == string.Empty || GameStateManager.main.CheckCondition(l.condition)) {
				return TextUtils.InterpolateGameVariables(l.text);
			}
		}
		return string.Empty;
	}
	
	public ActorAction Find(string name) {
		foreach(ActorAction a in GetComponents<ActorAction>()) {
			if(a.action == name) {
				return a;
			}
		}
		return null;
	}
}
