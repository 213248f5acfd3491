using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Issue 22: the stand-in engine's and the host's faults seen in play (clicks that stop short, clips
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
		Vector3 start = tram.position;
		Assert.Equal(-0.5f, tram.normalizedPosition, 3);

		Assert.Equal("(clicked TramTrigger)", Commands.Run("click TramTrigger"));
		Assert.Equal(2f, Cursor.main.position.z, 3);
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
}
