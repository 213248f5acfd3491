/*
 * On the enter event, runs a timed sequence. It suppresses actors, hides the cursor for input and
 * for the pause menu, and sets the farm to endTime. After 3 s it fires the tune-to-cave event. One
 * second later it blends in Shannon's stop-tuning clip, and 8 s after that it starts the truck's
 * cave clip at quarter speed.
 */
using UnityEngine;
using System.Collections;

public class MarquezFarmEnterKrz : MonoBehaviour
{
	public float endTime;
	public Transform shannonTuningTv;
	public Transform truck;

	public void Start ()
	{
		EventManager.AddEventListener("marquez-farm-enter-krz", delegate () {
			StartCoroutine(EnterKrzCoroutine());
		}, false);
	}

	public void ShannonLooksAtBackdrop ()
	{
		AnimationState state = shannonTuningTv.animation["MarquezFarmShannonTuningTvStop"];
		// Layer 10 with weight starting at 0 lets Blend fade the clip in over 0.2 s on top of
		// lower layers.
		state.layer = 10;
		state.weight = 0f;
		state.enabled = true;
		state.normalizedTime = 0f;
		shannonTuningTv.animation.Blend("MarquezFarmShannonTuningTvStop", 1f, 0.2f);
	}

	public void TruckEntersCave ()
	{
		AnimationState state = truck.animation["MarquezFarmTruckEnteringCave"];
		state.weight = 1f;
		state.speed = 0.25f;
		state.normalizedTime = 0f;
		state.enabled = true;
	}

	public IEnumerator EnterKrzCoroutine ()
	{
		Actor.suppressAll = true;
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
		PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		MarquezFarm.main.SetTime(endTime);
		
		yield return new WaitForSeconds(3f);
		EventManager.TriggerEvent("marquez-farm-tune-to-cave");
		
		yield return new WaitForSeconds(1f);
		ShannonLooksAtBackdrop();
		
		yield return new WaitForSeconds(8f);
		TruckEntersCave();
	}
}
