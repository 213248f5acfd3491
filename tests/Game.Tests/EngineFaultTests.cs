using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stand-in engine's and the host's faults seen in play (clicks that stop short, clips
/// that move nothing, icons clicked at the wrong place, companions left behind, undrawn line art), and the
/// console's and the pause menu's.</summary>
public class EngineFaultTests : GameTest
{
	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectsOfType(typeof(T)).First();
	}

	[Fact]
	public void ElkhornMineAClickOnTheTrackDrivesTheTramAlongItsRail()
	{
		// The ghosts' trigger boxes enclose the camera: the click's ray passes out of them to the track.
		EngineHost.LoadScene("ElkhornMine");
		Wait(3);
		Commands.Click(DialogManager.DEFAULT_END_BUTTON_TEXT);
		Wait(8);
		var tram = ElkhornMineTram.main;
		Assert.Equal(-0.5f, tram.normalizedPosition, 3);

		// The rail's clip has put the tram at A, 5 units along the rail from its middle.
		Assert.Equal(5f, tram.position.x, 3);

		// A click on the track at the middle: the tram runs there along the rail, the camera with it.
		Assert.Equal("(clicked TramTrigger)", Commands.Run("click TramTrigger"));
		Wait(15);
		Assert.Equal(0f, tram.normalizedPosition, 1);
		Assert.Equal(0f, tram.position.x, 0);
		Assert.Equal(tram.position.x, Camera.main.transform.position.x, 3);
	}

	[Fact]
	public void TheConsolesPlusValueReachesTheStringOverloadAndAdds()
	{
		EngineHost.LoadScene("Bureau");
		Wait(1);
		Commands.Run("console _GameState.GameStateManager.SetGameVar scene-number 3");
		Commands.Run("console _GameState.GameStateManager.SetGameVar scene-number +2");
		Assert.Equal("5", Var("scene-number"));
	}

	[Fact]
	public void LouderInThePauseMenuIsThereAtTheNextStart()
	{
		EngineHost.LoadScene("Bureau");
		Wait(1);
		int before = Mathf.RoundToInt(GameSettings.main.volume * 10);
		Commands.Run("key Escape");
		Commands.Run("click Change audio settings");
		Assert.Equal("(clicked button Louder)", Commands.Run("click Louder"));

		GameSettings._main = null;
		Assert.Equal(before + 1, Mathf.RoundToInt(GameSettings.main.volume * 10));
	}

	[Fact]
	public void ConwayLimpsOnTheStatesTheLevelHoldsAndNeverRuns()
	{
		// The animation has only the states the level gives it; the limp's own are among them.
		Level();
		GameStateManager.main.SetGameVar("conway-limp", "true");
		ScenesActOne.MarquezFarm();
		Wait(1);
		var conway = GameObject.Find("Conway").GetComponent<Animation>();
		Assert.Null(conway["ConwayLimpRun"]);
		Assert.True(conway["ConwayLimpIdle"].enabled);
		Assert.True(conway["ConwayLimpWalk"].enabled);
		Assert.Equal(0f, conway.GetComponent<CharacterPlatformMovement>().mobilityFactor);
	}

	[Fact]
	public void RidingTheMuseumElevatorRaisesThePlatformAndTheParty()
	{
		EngineHost.LoadScene("Museum");
		Wait(2);
		// The Up action's events through the level's console (the Museum has no ground to walk to it yet).
		Commands.Run("console TriggerEvent elevator-up-lock");
		Commands.Run("console TriggerEvent elevator-up");
		var platform = GameObject.Find("MuseumElevator/Platform").transform;
		WaitFor(() => platform.position.y > 20, 20);
		Assert.True(GameObject.Find("Conway").transform.position.y > 20);
		Assert.True(GameObject.Find("Shannon").transform.position.y > 20);
		WaitFor(() => Var("museum-floor") == "upper" && platform.position.y == 30, 10);
		Assert.Equal(30f, platform.position.y);
	}

	[Fact]
	public void AtFloorTwoClickCallDownRunsCallDown()
	{
		// Neither call icon has line art: each click is aimed at the icon's own place in the row.
		EngineHost.LoadScene("Bureau");
		Wait(2);
		Commands.Run("console JumpToFloor 2");
		Wait(2);
		var heard = Heard("elevator-call-up", "elevator-call-down");
		Assert.Equal("(walked to Elevator)", Commands.Run("click Elevator"));
		Assert.Equal("CallUp, CallDown", Commands.VisibleActions());
		Assert.Equal("(clicked CallDown)", Commands.Run("click CallDown"));
		Wait(2);
		Assert.Equal(new[] { "elevator-call-down" }, heard);
	}

	[Fact]
	public void ClicksPastACharacterReachTheGroundBehind()
	{
		// Act II's characters (and the elevator fix's trigger) are on the layer the cursor's ray passes: a click
		// by Shannon finds the ground at her feet, not her body.
		EngineHost.LoadScene("Bureau");
		Wait(2);
		Assert.StartsWith("(walked toward Shannon", Commands.Run("click Shannon"));
	}

	[Fact]
	public void ShannonFollowsConwayInTheBureau()
	{
		EngineHost.LoadScene("Bureau");
		Wait(2);
		Assert.Equal("(walked to Bell)", Commands.Run("click Bell"));
		Wait(5);
		Vector3 bell = GameObject.Find("ReceptionBell").transform.position;
		Assert.True(Vector3.Distance(GameObject.Find("Shannon").transform.position, bell) < 4f);
	}

	[Fact]
	public void TheActionMenusLineArtIsDrawnAroundTheView()
	{
		EngineHost.LoadScene("Bureau");
		Wait(2);
		Commands.Run("click Bell");
		Commands.Run("click Ring");
		Wait(12);
		Assert.Equal("(walked to Receptionist)", Commands.Run("click Receptionist"));
		// The camera's PrimitiveManager draws the shown menu's panel (GUIMeshes) and its icon's line art each frame.
		var modal = Object.FindObjectsOfType(typeof(ActionModal)).Cast<ActionModal>().Single(m => m.visible);
		var drawn = modal.GetComponentsInChildren<Primitive>();
		Assert.Contains(drawn, p => p is GUIMesh);
		Assert.Contains(drawn, p => p is IconTalkLines);
		Assert.True(Camera.main.GetComponent<PrimitiveManager>().enabled);
		Assert.All(drawn, p => Assert.Contains(p, PrimitiveManager.primitives));
	}

	[Fact]
	public void AfterATurnTheTurntablesOtherOptionsAreTaken()
	{
		// Each option's box is turned to face the turned camera; a click meets it as that turned box.
		EngineHost.LoadScene("ElkhornMine");
		var end = DialogManager.DEFAULT_END_BUTTON_TEXT;
		foreach (var line in new[] { "wait 3", "click " + end, "wait 8", "click SectionTURNTABLE", "wait 6", "click Turn", "wait 6",
			"click The left tunnel", "wait 3", "click " + end, "wait 12", "click Turn", "wait 6" })
			Commands.Run(line);
		Assert.Equal(-1f, ElkhornMineTram.main.pivot);
		Assert.Equal("(clicked Back the way we came)", Commands.Run("click Back the way we came"));
		Commands.Run("wait 3");
		Commands.Run("click " + end);
		Commands.Run("wait 12");
		Assert.Equal(0f, ElkhornMineTram.main.pivot);
	}
}
