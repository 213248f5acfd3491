/*
 * Sets up the mine scene and routes play to its intro, a resumed tram ride or one of two endings.
 * Start subscribes to tram light events that suppress or restore every actor, then either runs
 * Intro or, once "elkhorn-mine-collapse-happened" holds, puts Shannon on the tram and warps it to
 * the saved "elkhorn-mine-section". Intro, ShannonFork and ConwayFork each lock the tram light
 * action, tram input and Conway's gaze before an asynchronous step, and undo some or all of that
 * in its completion callback. The three Shannon wrapper methods are targets of the aliases in
 * ElkhornMineConsoleShortcuts.
 */
using UnityEngine;

public class ElkhornMine : MonoBehaviour
{

	#region public members

	public bool debugSkipIntro;

	public ElkhornMineTram tram;
	public ElkhornMineTramLight tramLight;
	public ElkhornMineTramLightAction tramLightAction;
	public ElkhornMineTramTrigger tramTrigger;
	public ElkhornMineTramSounds tramSounds;
	public ElkhornMineTramSparkEmitter tramSparks;

	public ElkhornMineShannon elkhornShannon;
	public Transform shannonOpeningPosition;
	public Transform shannonExplorePosition;
	public Transform shannonHelmetsPosition;

	public Transform openingDialogPosition;
	public TextAsset openingConversation;

	public CharacterManager shannon;
	public CharacterPointOfInterest conwayPoi;
	public ElkhornMineConwayEndingSequence conwayEndingSequence;

	#endregion

	#region public methods

	void Start()
	{
		Cursor.main.EnterScreenSpace();
	
		// Light off suppresses every actor and light on lifts that;
		// ElkhornMineConwayEndingSequence pauses and resumes its timer on the same two events.
		EventManager.AddEventListener("tram-light-off", delegate() {
			Actor.suppressAll = true;
		});
	
		EventManager.AddEventListener("tram-light-on", delegate() {
			Actor.suppressAll = false;
		});

		// Saving is disabled before branching, and Save runs as soon as the fork method returns,
		// before its unmount and walk callbacks finish; when neither condition holds no fork runs
		// but Save is still called.
		EventManager.AddEventListener("elkhorn-mine-exit-decision", delegate() {
			EventManager.TriggerEvent("disable-save");
			if(GameStateManager.main.CheckCondition("elkhorn-mine-shannon-end"))
			{
				ShannonFork();
			}
			else if(GameStateManager.main.CheckCondition("elkhorn-mine-conway-end"))
			{
				ConwayFork();
			}
			GameStateManager.main.Save();
		});
	
		// If we're skipping the intro for debug purposes, we uh...
		GameStateManager.main.SetGameVar("conway-limp", "true");
		debugSkipIntro = false;
		if(debugSkipIntro)
		{
			DebugSkipIntro();
		}
		
		// If the mine collapse has occurred, we skip elements of the intro sequence
		else if(!GameStateManager.main.CheckCondition("elkhorn-mine-collapse-happened"))
		{
			// Normal intro sequence
			Intro();
		}
		else
		{
			// Mount the trolley, it's the only way to be certain
			elkhornShannon.SnapToTram();
			
			// Warp tram to our last known location
			string section = GameStateManager.main.GetGameVar("elkhorn-mine-section").ToString();
			// Any value not listed here falls back to section A.
			switch(section)
			{
				case "a": tram.WarpToA(); break;
				case "b": tram.WarpToB(); break;
				case "c": tram.WarpToC(); break;
				case "d": tram.WarpToD(); break;
				case "e": tram.WarpToE(); break;
				case "f": tram.WarpToF(); break;
				case "turntable": tram.WarpToCenter(); break;
				default: tram.WarpToA(); break;
			}
		}
	}
	
	public void DebugSkipIntro()
	{
		elkhornShannon.SnapToTram();
		GameStateManager.main.SetGameVar("elkhorn-mine-found-turntable", "true");
		StartCoroutine(TimeUtils.DelayOneFrame(delegate(){
			tram.WarpToCenter();
		}));
	}
	
	/// <summary>
	/// Parks the tram at A with the light, sound, sparks, light toggle and tram input all off, and
	/// points Conway at Shannon before the opening conversation starts a frame later.
	/// </summary>
	public void Intro()
	{
		tram.WarpToA();
		tramTrigger.disableInput = true;
		tramLightAction.enabled = false;
		tramLight.LightOffImmediate();
		tramSounds.enabled = false;
		tramSparks.enabled = false;
		conwayPoi.poi = shannon.focus;
		
		shannon.SnapTo(shannonOpeningPosition, true);
		StartCoroutine(TimeUtils.DelayOneFrame(delegate() {
			DialogManager.LoadAndStartConversation(openingConversation, openingDialogPosition.position, 6);			
		}));
	
		EventManager.AddEventListener("activate-tram-power", delegate() {
			tramSounds.enabled = true;
			tramSparks.enabled = true;
			// ToggleLight flips the light rather than setting it, so it depends on
			// LightOffImmediate above having left it off.
			tramLight.ToggleLight();
		});
	
		EventManager.AddEventListener("complete-mine-collapse-intro-conversation", delegate() {
			// Controls come back and Conway's gaze is released only after Shannon has finished
			// mounting, not when the conversation ends.
			elkhornShannon.MountTram(delegate(){
				Actor.suppressAll = false;
				tramLightAction.enabled = true;
				tramTrigger.disableInput = false;
				conwayPoi.poi = null;
			});
		});
	}

	public void ShannonMountTram()
	{
		// The three wrappers pass no callback; per ElkhornMineShannon, mounting and unmounting do
		// nothing while the tram is moving.
		elkhornShannon.MountTram();
	}
	
	public void ShannonUnmountTram()
	{
		elkhornShannon.UnmountTram();
	}
	
	public void ShannonSnapToTram()
	{
		elkhornShannon.SnapToTram();
	}
	
	/// <summary>
	/// Nothing locked here is unlocked again, since the walk ends in a scene change to
	/// ElkhornMineRemains.
	/// </summary>
	public void ShannonFork()
	{
		conwayPoi.poi = shannon.focus;
		Actor.suppressAll = true;
		tramLightAction.enabled = false;
		tramTrigger.disableInput = true;
		elkhornShannon.UnmountTram(delegate()
		{
			shannon.MoveTo(shannonExplorePosition, delegate()
			{
				SceneChangeManager.main.TravelToScene("ElkhornMineRemains", false, false, true);
			});	
		});
	}
	
	/// <summary>
	/// After the walk the light action and actors are restored and the ending sequence starts, but
	/// tram input stays disabled, so the tram cannot be driven again from this branch.
	/// </summary>
	public void ConwayFork()
	{
		conwayPoi.poi = shannon.focus;
		Actor.suppressAll = true;
		tramLightAction.enabled = false;
		tramTrigger.disableInput = true;
		elkhornShannon.UnmountTram(delegate()
		{
			shannon.MoveTo(shannonExplorePosition, delegate()
			{
				conwayPoi.poi = null;
				tramLightAction.enabled = true;
				Actor.suppressAll = false;
				conwayEndingSequence.Run();
			});	
		});
	}
	
	#endregion

}
