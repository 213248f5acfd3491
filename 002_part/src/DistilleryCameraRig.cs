/*
 * Steers the distillery camera every frame from game state. Start caches the Shuttle, Doolittle
 * and Truck controls, subscribes to scene events and snaps the shuttle camera into place.
 * LateUpdate smooths the shuttle origin and focus, the shared field of view, a pivot value and a
 * look-at height, then writes the pivot into five offset transforms. Event handlers set flags,
 * focus transforms and actor hint overrides that LateUpdate reads, or blend rig controls.
 * OnMarkerTargetSet also limits how far from the shuttle the marker may be placed.
 */
using UnityEngine;

public class DistilleryCameraRig : MonoBehaviour {

	public static DistilleryCameraRig main;

	public float minFov;
	public float maxFov;

	public CameraActor shannonActor;
	public CameraActor doolittleActor;
	public CharacterManager shuttleDriver;
	public CharacterManager conway;

	public Transform shuttleOrigin;
	public Transform shuttleFocus;
	public Transform shuttleLookAt;
	public Transform shuttleHint;
	public Transform shuttleOffset;

	public Transform doolittleOffset;

	public Transform pewHint;
	public Transform pewLookAt;
	public Transform pewLookAtTarget;
	public Transform pewOffset;

	public Transform shannonOffset;
	public Transform shannonOffsetOrigin;

	public Transform doolittleDialogHint;
	public Transform asideDialogHint;

	public Transform truckOffset;

	public DistilleryCameraHint outsideHint;
	public float initialPivot;

	public Transform gristMillFocusTransform;
	public Transform stillNeckFocusTransform;
	public Transform stillCondenserFocusTransform;
	public Transform powerTransformersFocusTransform;

	[HideInInspector] public Transform shuttleFocusTransform;
	[HideInInspector] public DistilleryCameraHint hint;
	[HideInInspector] public float pivot;

	protected CameraRig rig;

	protected CameraControl shuttleControl;
	protected CameraControl doolittleControl;
	protected CameraControl truckControl;

	protected bool shuttleMounted;
	protected Vector3 shuttleOriginVelocity;
	protected Vector3 shuttleFocusVelocity;
	protected float shuttleLookAtVelocity;
	protected float shuttleFovTarget;
	protected float shuttleFovVelocity;

	protected float pivotTarget;
	protected float pivotVelocity;

	protected float height;
	protected float heightTarget;
	protected float heightVelocity;

	protected float minFovAdjusted;
	/// <summary>
	/// This holds the Shannon control's field of view, read in Start, and is the far end of the
	/// field-of-view lerp driven by Doolittle's height.
	/// </summary>
	protected float minMinMinMinFov;

	protected bool conversing;

	protected DistilleryShuttleMarkerHint[] markerHints;

	public void Awake () {
		if (!main) {
			main = this;
		}
		// The rig is fetched in Awake because Start reads its controls by name right away; these
		// names must exist in the rig's controls.
		rig = GetComponent<CameraRig> ();
	}

	public void Start () {
		shuttleControl = rig.controls[ "Shuttle" ];
		doolittleControl = rig.controls[ "Doolittle" ];
		truckControl = rig.controls[ "Truck" ];
		EventManager.AddEventListener ("mount-shuttle", OnMountShuttle);
		EventManager.AddEventListener ("dismount-shuttle", OnDismountShuttle);
		EventManager.AddEventListener ("shuttle-passengers-mounted", OnShuttlePassengersMounted);
		EventManager.AddEventListener ("pew-collect-passengers", OnPewCollectPassengers);
		EventManager.AddEventListener ("pew-release-passengers", OnPewReleasePassengers);
		EventManager.AddEventListener ("pew-move-to-top", OnPewMoveToTop);
		EventManager.AddEventListener ("pew-move-to-bottom", OnPewMoveToBottom);
		EventManager.AddEventListener ("visitors-collected", OnVisitorsCollected);
		EventManager.AddEventListener ("start-conversation", OnStartConversation);
		EventManager.AddEventListener ("actor-start-conversation", OnStartConversation);
		EventManager.AddEventListener ("end-conversation", OnEndConversation);
		EventManager.AddEventListener ("start-truck-tour", OnStartTruckTour);
		EventManager.AddEventListener ("end-truck-tour", OnEndTruckTour);
		// end-conversation has two listeners: one resets the conversing flag and hints, the other
		// clears the focus transform.
		EventManager.AddEventListener ("end-conversation", OnClearConversationCameraFocus);
		EventManager.AddEventListener ("look-at-grist-mill", OnLookAtGristMill);
		EventManager.AddEventListener ("look-at-still-neck", OnLookAtStillNeck);
		EventManager.AddEventListener ("look-at-still-condenser", OnLookAtStillCondenser);
		EventManager.AddEventListener ("look-at-power-transformers", OnLookAtPowerTransformers);
		Snap ();
		// From here on the Marker passes each proposed target through OnMarkerTargetSet, which may
		// move it.
		Marker.main.OnTargetSet = OnMarkerTargetSet;
		Marker.main.MoveToFollower ();
		// Before this condition is set, the pivot starts at initialPivot; afterwards it keeps its
		// current value.
		if ( ! GameStateManager.main.CheckCondition ("distillery-met-doolittle") ) {
			pivot = initialPivot;
		}

		markerHints = FindObjectsOfType (typeof(DistilleryShuttleMarkerHint)) as DistilleryShuttleMarkerHint[];

		minMinMinMinFov = rig.controls[ "Shannon" ].fieldOfView;
		// The adjusted minimum lerps from minFov to the Shannon field of view as Doolittle's y
		// goes from 0 to 10. For example, y 5 gives the midpoint, and anything at or above 10
		// gives the Shannon value.
		minFovAdjusted = Mathf.Lerp (minFov, minMinMinMinFov, Mathf.Clamp01 ( doolittleActor.transform.position.y / 10 ));
		shuttleControl.fieldOfView = minFovAdjusted;
		doolittleControl.fieldOfView = minFovAdjusted;
		
		if ( ! GameStateManager.main.CheckCondition ("distillery-completed-graveyard") ) {
			// transform.Find searches only this object's children, by name.
			shannonActor.hintOverride = transform.Find ("MausoleumHint");
		}

	}

	public void LateUpdate () {
		Vector3 doolittlePosition = doolittleActor.transform.position;
		float downSlideWeight = Mathf.Clamp01 (doolittlePosition.y / 10);
		if ( DistilleryShuttle.main.shuttleOnlyArea ) {
			// In a shuttle-only area the weight is forced to 0, so the minimum field of view stays
			// at minFov.
			downSlideWeight = 0;
		}
		minFovAdjusted = Mathf.Lerp (minFov, minMinMinMinFov, downSlideWeight);
		// SmoothDamp keeps its velocity in a field between frames and uses a smoothing time of
		// 0.2.
		shuttleOrigin.position = 
			Vector3.SmoothDamp (
				shuttleOrigin.position,
				DistilleryShuttle.main.transform.position, 
				ref shuttleOriginVelocity, 
				0.2f
			);
		shuttleHint.position = DistilleryShuttle.main.transform.position;
		
		// Doolittle's actor follows immediately whenever the shuttle is not idling.
		doolittleActor.immediate = ! DistilleryShuttle.main.idling;
		Vector3 focusTargetPosition;
		if ( shuttleMounted ) {
			doolittleActor.hintOverride = DistilleryShuttle.main.transform;
			focusTargetPosition = DistilleryShuttle.main.transform.position;
			// While mounted, the target is the adjusted minimum when idling and maxFov when
			// moving.
			shuttleFovTarget = Mathf.Lerp ( minFovAdjusted, maxFov, DistilleryShuttle.main.idling ? 0 : 1 );
			pivotTarget = 0;
		} else {
			// Only the shuttle override is cleared, so any override set by pew or conversation
			// events survives dismounting.
			if ( doolittleActor.hintOverride == DistilleryShuttle.main.transform ) {
				doolittleActor.hintOverride = null;
			}
			Vector3 driverPosition = shuttleDriver.transform.position;
			Vector3 driverOffset = driverPosition - DistilleryShuttle.main.transform.position;
			Vector3 markerOffset = Marker.main.transform.position - DistilleryShuttle.main.transform.position;
			// When both the driver and the marker are within 4 units of the shuttle, the focus
			// stays on the shuttle instead of the driver.
			if ( driverOffset.magnitude < 4 && markerOffset.magnitude < 4 ) {
				driverPosition = DistilleryShuttle.main.transform.position;
			}
			focusTargetPosition = driverPosition;
			shuttleFovTarget = minFovAdjusted;
			Vector3 focusOffset = shuttleFocus.position - DistilleryShuttle.main.transform.position;
			Vector3 direction = Quaternion.Euler (0, 135, 0) * Vector3.forward;
			if ( shuttleControl.weight > 0 ) {
				// The pivot target is the focus offset along forward turned 135 degrees, divided
				// by 10 and clamped. For example, 5 units along it gives 0.5 and 15 units gives 1.
				pivotTarget = Mathf.Clamp ( Vector3.Dot (focusOffset, direction) / 10, -1, 1);
			} else {
				pivotTarget = 0;
			}
		}

		// Later checks override earlier ones: a focus transform beats the driver or shuttle, and
		// the aside dialogue hint beats both.
		if ( shuttleFocusTransform != null ) {
			focusTargetPosition = shuttleFocusTransform.position;
		}

		if ( conversing && doolittleActor.hintOverride == asideDialogHint ) {
			focusTargetPosition = asideDialogHint.position;
		}

		shuttleFocus.position = Maths.AccelerateTowards (shuttleFocus.position, focusTargetPosition, ref shuttleFocusVelocity, 
		                                                 0.25f * 16, 0.5f * 16);
		// Both controls share one smoothed field-of-view value.
		shuttleControl.fieldOfView = doolittleControl.fieldOfView = Maths.AccelerateTowards (shuttleControl.fieldOfView, shuttleFovTarget, ref shuttleFovVelocity,
		                                                                                    0.5f, 0.5f);

		if ( hint != null ) {
			if ( hint.usePivot ) {
				pivotTarget = hint.pivotOffset;
			}
			if ( hint.useHeight ) {
				heightTarget = hint.heightOffset;
			}
		} else {
			// Without a hint the height target falls back to 0, but the pivot target keeps the
			// value computed above.
			heightTarget = 0;
		}

		if (DistilleryTruckTour.main.tourActive) {
			// During a truck tour the pivot target comes from the dot product of forward turned
			// -45 degrees with twice the unit vector from the truck to conway, so it ranges from
			// -2 to 2.
			pivotTarget = Vector3.Dot (Quaternion.Euler (0, -45, 0) * Vector3.forward, 
			                           (conway.transform.position - DistilleryTruckTour.main.transform.position).normalized * 2);
		}
		
		if ( conversing && doolittleActor.hintOverride == doolittleDialogHint ) {
			// The doolittle dialogue hint raises the look-at height to at least 2.
			heightTarget = Mathf.Max (heightTarget, 2);
		}

		pivot = Maths.AccelerateTowards (pivot, pivotTarget, ref pivotVelocity, 0.1f, 0.05f);

		// The pivot turns the offsets' yaw as 45 - pivot × 15 at a fixed -20 pitch. For example,
		// pivot 1 gives 30 degrees and pivot -1 gives 60.
		Vector3 offsetTargetEuler = new Vector3 (-20, 45 - pivot * 15, 0);
		shuttleOffset.localEulerAngles = offsetTargetEuler;
		doolittleOffset.localEulerAngles = offsetTargetEuler;
		pewOffset.localEulerAngles = offsetTargetEuler;
		shannonOffset.localEulerAngles = offsetTargetEuler;
		truckOffset.localEulerAngles = offsetTargetEuler;
		
		height = Maths.AccelerateTowards (height, heightTarget, ref heightVelocity, 1f, 2f);
		Vector3 targetPosition = shuttleLookAt.localPosition;
		// The look-at point sits 2 units up plus the smoothed height; its other local coordinates
		// are kept.
		targetPosition.y = 2 + height;
		shuttleLookAt.localPosition = targetPosition;
		
		pewLookAt.position = pewLookAtTarget.position;

		Vector3 shannonFollow = shannonActor.transform.position - shannonOffsetOrigin.position;
		// Shannon's offset moves 30% of Shannon's displacement from the origin transform.
		shannonOffset.transform.position = shannonOffsetOrigin.position + shannonFollow * 0.3f;

	}

	/// <summary>
	/// While the Shuttle control has weight, this filters a proposed marker point. A point that any
	/// marker hint accepts passes unchanged. Otherwise the allowed radius around the shuttle is 10,
	/// growing toward 15 for points behind the flattened camera forward. For example, d = -0.5
	/// gives 10 × lerp(1, 1.5, 0.25) = 11.25. A point beyond that radius is pulled back onto it,
	/// unless the driver is already farther than 1.1 radii from the shuttle, in which case the
	/// current marker target is kept.
	/// </summary>
	public Vector3 OnMarkerTargetSet (Vector3 p) {
		if ( rig.controls[ "Shuttle" ].weight > 0 ) {
			foreach (DistilleryShuttleMarkerHint hint in markerHints) {
				if ( hint.Useable (p) ) {
					return p;
				}
			}
			float arachnophobicDoolittleness;
			Vector3 b = p - DistilleryShuttle.main.transform.position;
			Vector3 v = Camera.main.transform.forward;
			v.y = 0;
			v.Normalize ();
			float d = Vector3.Dot (v, b.normalized);
			// Squaring d means the sign only picks the branch, while the size of d sets the
			// growth.
			if ( d < 0 ) {
				arachnophobicDoolittleness = 10 * Mathf.Lerp (1, 1.5f, d * d);
			} else {
				arachnophobicDoolittleness = 10;
			}
			// As a side effect, the shuttle interaction radius is set to 1.1 times the allowed
			// radius on every filtered call.
			DistilleryShuttleInteraction.main.radius = arachnophobicDoolittleness * 1.1f;
			if ( b.magnitude > arachnophobicDoolittleness ) {
				float shuttleDistanceFromDriver = Vector3.Distance ( shuttleDriver.transform.position, DistilleryShuttle.main.transform.position );
				if ( shuttleDistanceFromDriver > arachnophobicDoolittleness * 1.1f ) {
					return Marker.main.target;
				}
				return DistilleryShuttle.main.transform.position + b.normalized * arachnophobicDoolittleness;
			}
		}
		return p;
	}

	public void Snap () {
		// Snap runs from Start and possibly from other callers before the control is cached, so it
		// falls back to CameraRig.main.
		if (shuttleControl == null) {
			shuttleControl = CameraRig.main.controls[ "Shuttle" ];
		}
		minFovAdjusted = 
			Mathf.Lerp ( 
				minFov, 
				minMinMinMinFov, 
				Mathf.Clamp01 ( doolittleActor.transform.position.y / 10 )
			);

		// Snap jumps the origin, focus and field of view to their targets with no smoothing.
		shuttleOrigin.position = DistilleryShuttle.main.transform.position;
		shuttleFocus.position = shuttleDriver.transform.position;
		shuttleControl.fieldOfView = shuttleFovTarget = minFovAdjusted;
	}

	public void OnMountShuttle () {
		shuttleMounted = true;
	}

	public void OnDismountShuttle () {
		shuttleMounted = false;
		// On dismount the Shuttle weight blends to 1 inside a shuttle-only area and to 0
		// elsewhere.
		rig.Blend ( "Shuttle", DistilleryShuttle.main.shuttleOnlyArea ? 1 : 0, 1);
	}

	public void OnShuttlePassengersMounted () {
		rig.Blend ("Shuttle", 1, 1);
	}

	public void OnPewCollectPassengers () {
		doolittleActor.hintOverride = pewHint;
		rig.Blend ("Pew", 1, 3);
	}

	public void OnVisitorsCollected () {
		doolittleActor.hintOverride = null;
	}

	public void OnPewReleasePassengers () {
		Marker.main.MoveToFollower ();
		// Whichever character the player controls is re-enabled and snapped to the pew hint
		// position.
		if ( DistilleryBlocking.main.shannonIsPlayer ) {
			shannonActor.enabled = true;
			shannonActor.SnapToPosition (pewHint.position);
		}
		if ( DistilleryBlocking.main.doolittleIsPlayer ) {
			doolittleActor.enabled = true;
			doolittleActor.SnapToPosition (pewHint.position);
		}
		rig.Blend ("Pew", 0, 3);
	}

	public void OnPewMoveToTop () {
		doolittleActor.enabled = false;
		rig.Blend ("Doolittle", 0, 1);
		rig.Blend ("Shannon", 1, 1);
	}

	public void OnPewMoveToBottom () {
		shannonActor.enabled = false;
		doolittleActor.enabled = true;
		doolittleActor.hintOverride = pewHint;
		doolittleActor.SnapToPosition (pewHint.position);
		rig.Blend ("Doolittle", 1, 1);
		rig.Blend ("Shannon", 0, 1);
	}

	public void OnStartConversation () {
		conversing = true;
		// A conversation claims the hint only when none is set. An active Companion action picks
		// the aside hint, and anything else picks the doolittle dialogue hint.
		if ( doolittleActor.hintOverride == null ) {
			if ( Actor.current != null && Actor.current.activeAction.action == "Companion" ) {
				doolittleActor.hintOverride = asideDialogHint;
			} else {
				doolittleActor.hintOverride = doolittleDialogHint;
			}
			doolittleActor.SnapTargetToDestination ();
		}
	}

	public void OnEndConversation () {
		conversing = false;
		// Only the two dialogue hints are cleared, so hints set by other events remain.
		if ( doolittleActor.hintOverride == doolittleDialogHint || doolittleActor.hintOverride == asideDialogHint ) {
			doolittleActor.hintOverride = null;
		}
	}

	public void OnClearConversationCameraFocus () {
		shuttleFocusTransform = null;
	}

	public void OnLookAtGristMill () {
		shuttleFocusTransform = gristMillFocusTransform;
	}
	
	public void OnLookAtStillNeck () {
		shuttleFocusTransform = stillNeckFocusTransform;
	}

	public void OnLookAtStillCondenser () {
		shuttleFocusTransform = stillCondenserFocusTransform;
	}

	public void OnLookAtPowerTransformers () {
		shuttleFocusTransform = powerTransformersFocusTransform;
	}

	public void OnStartTruckTour () {
		// The blend's third argument is the distance between the shuttle and the truck tour, so a
		// farther truck gives a larger value.
		rig.Blend ("Truck", 1, Vector3.Distance (DistilleryShuttle.main.transform.position, DistilleryTruckTour.main.transform.position));
	}
	
	public void OnEndTruckTour () {
		rig.Blend ("Truck", 0, Vector3.Distance (DistilleryShuttle.main.transform.position, DistilleryTruckTour.main.transform.position));
	}

}
