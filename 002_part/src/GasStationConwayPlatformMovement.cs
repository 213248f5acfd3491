/*
 * Layers lamp-holding idle, walk and run clips over the base movement animations. Each lamp clip's
 * weight is the matching base weight times conway.lamp, and its normalized time is copied from the
 * base state so the poses stay in step. OnLampStart either disables the three layers or enables
 * them at zero weight, depending on the lamp clip's normalized time.
 */
using UnityEngine;

public class GasStationConwayPlatformMovement : CharacterPlatformMovement {
	
	protected GasStationConway conway;
	
	protected AnimationState lampState;
	protected AnimationState idleLampState;
	protected AnimationState walkLampState;
	protected AnimationState runLampState;
	
	protected GasStationConwayFootsteps footstepsComponent;

	public GasStationConwayPlatformMovement() {
	}
	
	public override void Start() {
		base.Start();
		
		conway = GetComponent<GasStationConway>();
		
		lampState = animation["GasStationConwayLamp"];
		idleLampState = animation["ConwayIdleLamp"];
		walkLampState = animation["ConwayWalkLamp"];
		runLampState = animation["ConwayRunLamp"];
		
		// Idle goes on layer 11, and walk and run share layer 1. SyncLayer(1) keeps the walk and
		// run lamp clips in step with each other.
		idleLampState.layer = 11;
		walkLampState.layer = 1;
		runLampState.layer = 1;
		animation.SyncLayer(1);
		
		footstepsComponent = GetComponent<GasStationConwayFootsteps>();
	}
	
	public override void Update() {
		base.Update();
		
		// Only an exact 0 disables the layers; any other lamp value, however small, enables all
		// three.
		if (conway.lamp == 0f) {
			idleLampState.enabled = false;
			walkLampState.enabled = false;
			runLampState.enabled = false;
		}
		else {
			idleLampState.enabled = true;
			walkLampState.enabled = true;
			runLampState.enabled = true;
		}
		
		// For example, an idle weight of 0.8 with lamp 0.5 gives the lamp idle a weight of 0.4.
		idleLampState.weight = idleState.weight * conway.lamp;
		idleLampState.normalizedTime = idleState.normalizedTime;

		walkLampState.weight = walkState.weight * conway.lamp;
		walkLampState.normalizedTime = walkState.normalizedTime;

		runLampState.weight = runState.weight * conway.lamp;
		runLampState.normalizedTime = runState.normalizedTime;
		
	}
	
	public void OnLampStart() {
		// A negative normalized time on the lamp clip switches the layers off; otherwise they
		// start at weight 0 and Update raises them on its next pass.
		if (lampState.normalizedTime < 0f) {
			idleLampState.enabled = false;
			walkLampState.enabled = false;
			runLampState.enabled = false;
		}
		else {
			idleLampState.enabled = true;
			idleLampState.weight = 0f;
			walkLampState.enabled = true;
			walkLampState.weight = 0f;
			runLampState.enabled = true;
			runLampState.weight = 0f;
		}
	}
	
	public void OnLampEnd() {
	}
	
}
