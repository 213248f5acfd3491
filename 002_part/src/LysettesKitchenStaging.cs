/*
 * Stages a timed scene through three states chosen in Update: a Waiting countdown, a Memory phase
 * and an Overview phase. The Memory phase moves the main camera and lowers the main and window
 * lights to zero while it brings up the ghost light and skeleton glow. The Overview phase switches
 * to a second camera and ramps its field of view and lights. Memory pauses halfway for a dialog
 * that an event starts; the pause lasts until the "switch-to-truman" event arrives. Start must run
 * first, since the Memory fades scale from the light intensities and window color it records.
 */
using UnityEngine;
using System;
using System.Collections;

public class LysettesKitchenStaging : MonoBehaviour
{
	public Camera mainCamera;
	public Camera overviewCamera;
	public Light mainLight, windowLight, ghostLight, ghostLightOverview, overviewLight1, overviewLight2;
	public Transform outside, windowGlow, windowLightTransform, coffeeVapor1, coffeeVapor2, skeletonGlow, skeletonGlowOverview;
	public Color windowLightEndColor;
	public LysettesKitchenStagingState state = LysettesKitchenStagingState.Waiting;
	public float startingTimeToWait = 6.0f;
	/// <summary>
	/// Counts up toward startingTimeToWait while the state is Waiting.
	/// </summary>
	private float startingWaitTimer;

	/// <summary>
	/// memoryTime and overviewTime are phase progress from 0 to 1; sunTime stays 0 for the first
	/// half of Memory, then runs 0 to 1 over the second half.
	/// </summary>
	protected float memoryTime, overviewTime, sunTime;
	protected float mainLightIntensity, windowLightIntensity, ghostLightIntensity;
	protected Color windowLightStartColor;
	/// <summary>
	/// memoryDialogInterrupt freezes Memory while its dialog runs, memoryDialogInterruptTriggered
	/// keeps that dialog from starting twice, and overviewDialogInterrupt does the same for the
	/// overview dialog.
	/// </summary>
	protected bool memoryDialogInterrupt, memoryDialogInterruptTriggered, overviewDialogInterrupt;

	public void Start()
	{
		mainLightIntensity = mainLight.intensity;
		windowLightIntensity = windowLight.intensity;
		ghostLightIntensity = ghostLight.intensity;
		windowLightStartColor = windowLight.color;

		overviewCamera.enabled = false;
		
		EventManager.AddEventListener("switch-to-truman", OnEndConversation);
		// The Space debug key first clears a dialog pause. Otherwise it jumps from Waiting
		// straight to Overview, or restarts Memory from zero with both dialog flags reset, so the
		// halfway dialog can fire again.
		DebugManager.main.AddKey(KeyCode.Space, () => {
			if(memoryDialogInterrupt) memoryDialogInterrupt = false;
			else if(state == LysettesKitchenStagingState.Waiting)
			{
				overviewTime = 0.0f;
				state = LysettesKitchenStagingState.Overview;
			}
			else if(state == LysettesKitchenStagingState.Overview)
			{
				memoryTime = 0.0f;
				memoryDialogInterrupt = false;
				memoryDialogInterruptTriggered = false;
				state = LysettesKitchenStagingState.Memory;
			}
		});

		StartCoroutine(PlayIntroSounds());
	}

	public void Update()
	{
		switch(state)
		{
			case LysettesKitchenStagingState.Memory:
			// While the dialog pause is set, nothing in Memory moves: no time advance and no
			// camera or light change.
			if(!memoryDialogInterrupt) UpdateMemory();
			break;
			case LysettesKitchenStagingState.Overview:
			UpdateOverview();
			break;
			case LysettesKitchenStagingState.Waiting:
			UpdateWaiting();
			break;
		}
	}

	public void UpdateMemory()
	{
		mainCamera.enabled = true;
		overviewCamera.enabled = false;

		// The check comes before memoryTime advances, so the frame that starts the dialog still
		// moves the scene one step; after that, Update skips Memory until OnEndConversation clears
		// the flag.
		if(memoryTime >= 0.5f && !memoryDialogInterrupt && !memoryDialogInterruptTriggered)
		{
			memoryDialogInterrupt = true;
			memoryDialogInterruptTriggered = true;
			EventManager.TriggerEvent("start-lysette-dialog");

			LysettesKitchenLysette.main.LookAtConway();
		}
		
		// At 0.03 per second the dialog point 0.5 comes after about 16.7 seconds of unpaused time,
		// and the end after about 33.3 seconds.
		memoryTime = Mathf.MoveTowards(memoryTime, 1.0f, Time.deltaTime * 0.03f);
		
		// MoveTowards lands exactly on its target, so the exact comparison works; overviewTime is
		// not reset on this switch.
		if(memoryTime == 1.0f) state = LysettesKitchenStagingState.Overview;
		else if(memoryTime < 0.5f)
		{
			sunTime = 0.0f;
			mainCamera.transform.localPosition = new Vector3(0.0f, 1.5f, Lerp.EaseInOut(6.0f, 10.0f, memoryTime, 0.0f, 0.5f));
			mainCamera.transform.localEulerAngles = new Vector3(Lerp.EaseInOut(2.5f, 0.0f, memoryTime, 0.0f, 0.5f), 180.0f, 0.0f);
		}
		else
		{
			sunTime = Lerp.Linear(0.0f, 1.0f, memoryTime, 0.5f, 0.5f);
			mainCamera.transform.localPosition = new Vector3(0.0f, 1.5f, Lerp.EaseOut(10.0f, 13.0f, memoryTime, 0.5f, 0.5f));
		}
		
		// rain swings between 0.9 and 1.0 about every 0.2 seconds (32 radians per second) and
		// flickers the ghost light and skeleton glow.
		float rain = Mathf.Lerp(0.9f, 1.0f, Mathf.Cos(Time.time * 32.0f) * 0.5f + 0.5f);
		
		outside.localPosition = new Vector3(0.0f, Lerp.EaseInOut(0.0f, -40.0f, sunTime, 0.0f, 1.0f), 0.0f);
		windowGlow.renderer.material.SetFloat("_Albedo", Lerp.EaseInOut(1.0f, 0.0f, sunTime, 0.0f, 1.0f));
		mainLight.intensity = Lerp.EaseInOut(mainLightIntensity, 0.0f, sunTime, 0.0f, 0.5f);
		windowLight.intensity = Lerp.EaseInOut(windowLightIntensity, 0.0f, sunTime, 0.0f, 1.0f);
		windowLightTransform.localEulerAngles = new Vector3(0.0f, Lerp.EaseInOut(0.0f, -30.0f, sunTime, 0.0f, 1.0f), 0.0f);
		coffeeVapor1.renderer.material.SetFloat("_Alpha", Lerp.EaseInOut(1.0f, 0.0f, sunTime, 0.0f, 0.5f));
		coffeeVapor2.renderer.material.SetFloat("_Alpha", Lerp.EaseInOut(1.0f, 0.0f, sunTime, 0.0f, 0.5f));
		windowLight.color = Color.Lerp(windowLightStartColor, windowLightEndColor, sunTime);
		ghostLight.intensity = Lerp.EaseInOut(0.0f, ghostLightIntensity, sunTime, 0.35f, 0.5f) * rain;
		// The overview ghost light copies the memory one so the two match when the cameras switch.
		ghostLightOverview.intensity = ghostLight.intensity;
		skeletonGlow.renderer.material.SetFloat("_Albedo", Lerp.EaseInOut(0.0f, 1.0f, sunTime, 0.35f, 0.5f) * rain);
		
		// Each light is switched off when its intensity is exactly zero and back on once it rises
		// above zero.
		if(windowLight.intensity == 0.0f && windowLight.enabled) windowLight.enabled = false;
		if(windowLight.intensity > 0.0f && !windowLight.enabled) windowLight.enabled = true;
		
		if(mainLight.intensity == 0.0f && mainLight.enabled) mainLight.enabled = false;
		if(mainLight.intensity > 0.0f && !mainLight.enabled) mainLight.enabled = true;
		
		if(ghostLight.intensity == 0.0f && ghostLight.enabled) ghostLight.enabled = false;
		if(ghostLight.intensity > 0.0f && !ghostLight.enabled) ghostLight.enabled = true;
	}
	
	public void UpdateOverview()
	{
		mainCamera.enabled = false;
		overviewCamera.enabled = true;

		// At 0.05 per second overviewTime reaches 1 after 20 seconds, and the overview dialog then
		// fires once; nothing here clears overviewDialogInterrupt.
		overviewTime = Mathf.MoveTowards(overviewTime, 1.0f, Time.deltaTime * 0.05f);
		if(overviewTime == 1.0f && !overviewDialogInterrupt) 
		{
			overviewDialogInterrupt = true;
			EventManager.TriggerEvent("start-overview-dialog");
		}

		float rain = Mathf.Lerp(0.9f, 1.0f, Mathf.Cos(Time.time * 32.0f) * 0.5f + 0.5f);

		// Field of view and pitch are each the midpoint of an ease-in curve and an ease-in-out
		// curve between the same endpoints.
		overviewCamera.fieldOfView = Mathf.Lerp(Lerp.EaseIn(1.5f, 3.0f, overviewTime, 0.0f, 1.0f), Lerp.EaseInOut(1.5f, 3.0f, overviewTime, 0.0f, 1.0f), 0.5f);
        overviewCamera.transform.localEulerAngles = new Vector3(Mathf.Lerp(Lerp.EaseIn(0.75f, 0.0f, overviewTime, 0.0f, 1.0f), Lerp.EaseInOut(0.75f, 0.0f, overviewTime, 0.0f, 1.0f), 0.5f), 180.0f, 0.0f);
		
		overviewLight1.intensity = Lerp.EaseInOut(0.75f, 1.0f, overviewTime, 0.0f, 1.0f);
		overviewLight2.intensity = Lerp.EaseInOut(0.00f, 1.0f, overviewTime, 0.0f, 1.0f);
		ghostLightOverview.intensity = rain;
		skeletonGlowOverview.renderer.material.SetFloat("_Albedo", Lerp.EaseInOut(1.0f, 0.0f, overviewTime, 0.0f, 1.0f) * rain);
	}
	
	public void UpdateWaiting() 
	{
		// Counts real seconds up to startingTimeToWait (6 by default); MoveTowards stops exactly
		// on the target, so the equality holds.
		startingWaitTimer = Mathf.MoveTowards(startingWaitTimer, startingTimeToWait, Time.deltaTime);
		if(startingWaitTimer == startingTimeToWait)
		{
			state = LysettesKitchenStagingState.Memory;
		}
	}
	
	/// <summary>
	/// Listener for "switch-to-truman", registered in Start, that resumes a paused Memory phase.
	/// </summary>
	public void OnEndConversation()
	{
		memoryDialogInterrupt = false;
	}
	
	/// <summary>
	/// Fades in wind, adds the daytime ambience one second later, then fades the wind out two
	/// seconds after that.
	/// </summary>
	IEnumerator PlayIntroSounds()
	{
		AudioEventManager.main.FadeIn("wind-compressed", 0.5f);
		yield return new WaitForSeconds(1.0f);
		AudioEventManager.main.FadeIn("daytime-ambience", 0.33333334f);
		yield return new WaitForSeconds(2.0f);
		AudioEventManager.main.FadeOut("wind-compressed", 0.16666667f, false);
	}
}
