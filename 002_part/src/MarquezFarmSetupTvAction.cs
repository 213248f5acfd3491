/*
 * Actor action for setting up the TV. On start it hides the cursor, calls SetTime(endTime), and
 * fires and records the setup event. Each Update then watches the farm clock. Once time reaches
 * 0.75 while the TV is on, it turns the TV off and places Conway and Weaver at their TV positions.
 * Once time is within 0.01 of endTime, it restores the cursor, enables the window actors and
 * releases the action, after which OnActionEnd locks the marker.
 */
using UnityEngine;

public class MarquezFarmSetupTvAction : ActorAction
{
	public float startTime;
	public float endTime;
	public Transform conwayTvPosition;
	public Transform weaverTvPosition;
	protected Transform weaver;
	protected bool transitionEnabled;
	
	public void Start ()
	{
		weaver = transform.Find("/Weaver");
	}
	
	public override void OnActionStart ()
	{
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
		PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
		MarquezFarm.main.SetTime(endTime);
		EventManager.TriggerEvent("marquez-farm-setuptv");
		GameStateManager.main.SetGameVar("marquez-farm-setuptv", "true", true);
		transitionEnabled = true;
	}
	
	public override void Update ()
	{
		base.Update();
		
		if (transitionEnabled)
		{
			if (MarquezFarm.main.time >= 0.75f && MarquezFarm.main.tvEnabled)
			{
				MarquezFarm.main.DisableTv();
				// Conway's agent is off while his transform is set directly, and is switched back
				// on right after.
				MarquezFarmConway.main.agent.enabled = false;
				MarquezFarmConway.main.transform.position = conwayTvPosition.position;
				MarquezFarmConway.main.transform.rotation = conwayTvPosition.rotation;
				MarquezFarmConway.main.agent.enabled = true;
				weaver.transform.position = weaverTvPosition.position;
				weaver.transform.rotation = weaverTvPosition.rotation;
				weaver.GetComponent<CharacterPointOfInterest>().enabled = false;
			}
			
			// The 0.01 margin lets the check succeed even if the farm clock settles just short of
			// endTime.
			if (MarquezFarm.main.time >= endTime - 0.01f)
			{
				InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
				PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
				MarquezFarm.main.EnableWindowActors();
				transitionEnabled = false;
				Release();
			}
		}
	}
	
	public override void OnActionEnd ()
	{
		Marker.main.Lock();
	}
}
