/*
 * Actor action that moves Conway between the surface and the basement. The assigned waypoint
 * decides the direction, and the basement waypoint is checked first. Starting the action turns the
 * lamp off. Once the action is ready, a coroutine runs these steps in order: it hides the cursor,
 * fires the level events, disables the lamp toggle and switches GasStation's level. After a wait
 * it warps the marker, then waits again, re-arms the toggle unless the breaker has been reset,
 * restores the cursor and calls Release.
 */
using System.Collections;
using UnityEngine;

public class GasStationStaircaseAction : ActorAction {

	public Transform waypointBasement;
	public Transform waypointEntrance;
	public GasStationLampAction lampAction;

	public GasStationStaircaseAction() {
	}
	
	public override void OnActionStart() {
		if (GasStationConway.main.lampEnabled) {
			GasStationConway.main.LampOff();
		}
	}
	
	public override void OnActionReady() {
		if (waypointBasement) {
			StartCoroutine(WarpToBasement());
		}
		else if (waypointEntrance){
			StartCoroutine(WarpToEntrance());
		}
		
		GasStation.main.EntranceGlowOff();
	}
	
	protected IEnumerator WarpToBasement() {
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
		// Setting the pause menu's default state as well keeps the cursor hidden if the pause menu
		// is used mid-transition.
		PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		
		EventManager.TriggerEvent("companions-wait-with-joseph");
		EventManager.TriggerEvent("enter-gas-station-basement");
		
		// Clearing both enabled and rendererEnabled stops a conversation ending during the
		// transition from bringing the toggle back.
		lampAction.enabled = lampAction.rendererEnabled = false;
		
		GasStation.main.ToBasement();
		
		// Going down waits 2 seconds before the warp and 3 after. Going up reverses this to 3 then
		// 2.
		yield return new WaitForSeconds(2f);
		
		Marker.main.Warp(waypointBasement);
		
		yield return new WaitForSeconds(3f);
		
		// After the breaker reset, the lamp toggle stays off on arrival.
		if (!GameStateManager.main.CheckCondition("reset-circuit-breaker")) {
			lampAction.enabled = lampAction.rendererEnabled = true;
		}
		
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
		PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
		
		Release();
		
	}
	
	protected IEnumerator WarpToEntrance() {
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
		PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		
		EventManager.TriggerEvent("exit-gas-station-basement");
		
		lampAction.enabled = lampAction.rendererEnabled = false;
		
		GasStation.main.ToSurface();
		
		yield return new WaitForSeconds(3f);
		
		Marker.main.Warp(waypointEntrance);
		
		yield return new WaitForSeconds(2f);
		
		if (!GameStateManager.main.CheckCondition("reset-circuit-breaker")) {
			lampAction.enabled = lampAction.rendererEnabled = true;
		}
		
		EventManager.TriggerEvent("companions-follow-conway");
		
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
		PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
		
		Release();
		
		// Only the trip back to the surface clears Actor.suppressAll.
		Actor.suppressAll = false;
	}
	
	/// <summary>
	/// Runs the basement sequence without going through the action flow; it still ends with
	/// Release.
	/// </summary>
	public void TestWarpToBasement() {
		StartCoroutine(WarpToBasement());
	}
	
}
