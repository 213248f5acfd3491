/*
 * Actor action that moves Conway up into or down out of the house with a scripted stair clip.
 * OnActionReady picks the up or down clip, blends it in on layer 100, turns off his nav agent and
 * fires the start-stairs event. LateUpdate then eases him toward playerPosition and drives the
 * farm time from the clip's progress. When the clip finishes, it snaps him to the armature root,
 * re-enables the agent, drops the marker, releases the action and fires the end-stairs event.
 */
using UnityEngine;

public class MarquezFarmHouseAction : ActorAction
{
	public MarquezFarmHouseActionMode mode;
	public float startTime;
	public float endTime;
	public Transform endTransform;
	protected bool transitionEnabled;
	protected string animName = string.Empty;

	public override void OnActionStart ()
	{
		// Exit can be released after 0.25 s, other modes after 1 s; minDuration goes back to 1
		// when the transition ends.
		minDuration = mode == MarquezFarmHouseActionMode.Exit ? 0.25f : 1f;
		if (mode == MarquezFarmHouseActionMode.Enter) MarquezFarmConway.main.SetInteriorLight();
	}
	
	public override void OnActionReady ()
	{
		transitionEnabled = true;
		// Mobility changes only when not limping: Enter sets it to 0, Exit to 1.
		if (!MarquezFarmConway.main.GetComponent<ConwayLimp>().limpEnabled)
		{
			MarquezFarmConway.main.GetComponent<CharacterPlatformMovement>().mobility = mode == MarquezFarmHouseActionMode.Enter ? 0 : 1;
		}
		
		MarquezFarmConway.main.animation["MarquezFarmConwayWalkUp"].layer = 100;
		MarquezFarmConway.main.animation["MarquezFarmConwayWalkDown"].layer = 100;
		MarquezFarmConway.main.animation["MarquezFarmConwayWalkUpTv"].layer = 100;
		MarquezFarmConway.main.animation["MarquezFarmConwayWalkDownTv"].layer = 100;

		// For example, Enter while carrying the TV gives MarquezFarmConwayWalkUpTv, and Exit
		// without it gives MarquezFarmConwayWalkDown.
		animName = mode == MarquezFarmHouseActionMode.Enter ? "MarquezFarmConwayWalkUp" : "MarquezFarmConwayWalkDown";
		if (MarquezFarmConway.main.carryTv) animName += "Tv";
		MarquezFarmConway.main.animation[animName].normalizedTime = 0f;
		MarquezFarmConway.main.animation[animName].enabled = true;
		MarquezFarmConway.main.animation[animName].weight = 0f;
		MarquezFarmConway.main.animation.Blend(animName, 1f, 0.25f);

		// The agent stays off for the whole clip and is turned back on in LateUpdate once the clip
		// reaches its end.
		MarquezFarmConway.main.agent.enabled = false;
		
		CharacterFootsteps footsteps = MarquezFarmConway.main.GetComponent<CharacterFootsteps>();
		if (mode == MarquezFarmHouseActionMode.Enter)
		{
			if (GameStateManager.main.CheckCondition("conway-limp"))
			{
				footsteps.SetFootstepCollectionByName("limp");
			}
			else
			{
				footsteps.SetFootstepCollectionByName("tile");
			}
		}
		
		if (mode == MarquezFarmHouseActionMode.Enter) EventManager.TriggerEvent("player-start-stairs-up");
		else EventManager.TriggerEvent("player-start-stairs-down");
	}
	
	public void LateUpdate ()
	{
		if (transitionEnabled)
		{
			MarquezFarmConway.main.transform.position = Vector3.MoveTowards(MarquezFarmConway.main.transform.position, playerPosition.position, Time.deltaTime * 2f);
			MarquezFarmConway.main.transform.forward = Vector3.MoveTowards(MarquezFarmConway.main.transform.forward, playerPosition.forward, Time.deltaTime * 2f);
			// Farm time follows clip progress linearly; for example, startTime 0.2, endTime 0.6
			// and normalizedTime 0.5 give 0.4.
			MarquezFarm.main.SetTime(Mathf.Lerp(startTime, endTime, MarquezFarmConway.main.animation[animName].normalizedTime));
			
			if (MarquezFarmConway.main.animation[animName].normalizedTime >= 1f)
			{
				// The clip carries the armature root away from the transform, so the transform is
				// moved to where the root ended before the agent resumes.
				Vector3 pos = MarquezFarmConway.main.transform.Find("ConwayArmature/root").position;
				MarquezFarmConway.main.transform.position = pos;
				MarquezFarmConway.main.agent.enabled = true;
				MarquezFarmConway.main.animation.Blend(animName, 0f, 0.5f);
				// The clip is disabled only after the 0.5 s blend-out has had time to run.
				StartCoroutine(TimeUtils.Delay(delegate () {
					MarquezFarmConway.main.animation[animName].enabled = false;
				}, 0.5f));

				Marker.main.Drop(endTransform.position, true, true);
				transitionEnabled = false;
				minDuration = 1f;
				Release();
				
				if (mode == MarquezFarmHouseActionMode.Exit)
				{
					MarquezFarmConway.main.SetLampLight();
					InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
					PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
					CharacterFootsteps footsteps = MarquezFarmConway.main.GetComponent<CharacterFootsteps>();
					// Restores the same footstep collection index that MarquezFarmConway sets in
					// Start.
					footsteps.currentFootstepCollection = footsteps.footstepCollections[1];
					MarquezFarmSounds.main.FadeOutMusic();
				}
				
				if (mode == MarquezFarmHouseActionMode.Enter) EventManager.TriggerEvent("player-end-stairs-up");
				else EventManager.TriggerEvent("player-end-stairs-down");
			}
		}
		
		// Runs even after transitionEnabled clears: while the finished clip still has weight, the
		// root's local position is held at zero, matching the transform that was just moved onto
		// it.
		if (animName.Length > 0 && MarquezFarmConway.main.animation[animName].weight > 0f && MarquezFarmConway.main.animation[animName].normalizedTime >= 1f)
		{
			MarquezFarmConway.main.transform.Find("ConwayArmature/root").localPosition = Vector3.zero;
		}
	}
}
