/*
 * Runs the real scenes the host loads and the typed "click" command a player would use. Console
 * output and errors are redirected to StringWriters for each test and restored in Dispose. The
 * load test records failures per scene instead of stopping, so one run lists every scene that
 * fails. The other tests click through an actor's label and action, a conversation's option and
 * end button, and a road-map place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's scenes as the game loads them: every registered level and menu loads and runs its first
/// seconds without an exception escaping; and the typed `click` as a player uses it: an actor's label to
/// walk there, its action icons, a conversation's options and end button, the road map's places.
/// </summary>
public class HostTests : GameTest
{
	/// <summary>
	/// Holds the original writers so Dispose can restore them after the constructor redirects both.
	/// </summary>
	readonly TextWriter console = Console.Out;
	readonly TextWriter errors = Console.Error;

	public HostTests()
	{
		Console.SetOut(new StringWriter());
		Console.SetError(new StringWriter());
	}

	public override void Dispose()
	{
		Console.SetOut(console);
		Console.SetError(errors);
		// The console is restored before the base disposal runs.
		base.Dispose();
	}

	[Fact]
	public void EveryLevelAndMenuLoadsAndRunsItsFirstSeconds()
	{
		var failures = new List<string>();
		// Three menu scenes, then every registered level.
		foreach (string scene in new[] { "InitialScene", "ActSelectionScreen", "TitleScene" }.Concat(Scenes.Levels.Keys))
		{
			try
			{
				EngineHost.LoadScene(scene);
				EngineHost.RunSeconds(3f);
				// A scene that loaded some other level within 3 s counts as a failure. A level
				// must also have set the act it is registered under.
				if (EngineHost.loadedLevel != scene) failures.Add(scene + ": left for " + EngineHost.loadedLevel);
				else if (Scenes.Levels.ContainsKey(scene) && GameStateManager.main.currentAct != Scenes.Levels[scene])
					failures.Add(scene + ": act " + GameStateManager.main.currentAct);
			}
			catch (Exception e)
			{
				// Only the first stack-trace line is kept, so each failure stays one entry.
				failures.Add(scene + ": " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n').FirstOrDefault());
			}
		}
		Assert.Empty(failures);
	}

	[Fact]
	public void ClickOnAnActorsLabelWalksThePlayerThereAndClickOnItsActionRunsIt()
	{
		EngineHost.LoadScene("Bureau");
		Wait(3);
		var heard = Heard("reception-ring-bell");
		// No actions show before a label is clicked.
		Assert.Equal("", Commands.VisibleActions());

		Assert.Equal("(walked to Bell)", Commands.Run("click Bell"));
		// The player must end within 3 units of the bell, and only then is Ring offered.
		Assert.True(Vector3.Distance(GameObject.Find("Conway").transform.position, GameObject.Find("ReceptionBell").transform.position) < 3f);
		Assert.Equal("Ring", Commands.VisibleActions());
		Assert.Equal("(clicked Ring)", Commands.Run("click Ring"));
		Wait(2);
		Assert.Equal(new[] { "reception-ring-bell" }, heard);
	}

	[Fact]
	public void ClickOnAConversationsOptionChoosesItAndTheEndButtonEndsIt()
	{
		Level(GameStateManager.Act.ActTwo);
		var heard = Heard("end-conversation");
		DialogManager.LoadAndStartConversation(new TextAsset("<conversation><scene name=\"intro\"><line speaker=\"Clerk\">Next floor.</line>"
			+ "<option goto=\"end\" variableChange=\"bureau-elevator-active=true\">Thanks.</option></scene></conversation>"), new Vector3(0, 1, 0));
		WaitFor(() => Commands.VisibleOptions() == "Thanks.", 15);
		Assert.Equal("Thanks.", Commands.VisibleOptions());

		Assert.Equal("(clicked Thanks.)", Commands.Run("click Thanks."));
		Assert.True(GameStateManager.main.CheckCondition("bureau-elevator-active"));
		// "×" is the end button's text, shown once the option has been chosen.
		WaitFor(() => Commands.VisibleOptions().Contains("×"), 5);
		Commands.Run("click ×");
		Assert.Equal(new[] { "end-conversation" }, heard);
	}

	[Fact]
	public void OnTheRoadMapClickOnAPlaceDrivesThereAndItsTravelLoadsItsScene()
	{
		EngineHost.LoadScene("OverworldActTwo");
		Wait(3);

		// On the road map, clicking a place drives there and offers Travel. Travel loads the
		// place's scene and sets current-scene-name.
		Assert.Equal("(walked to Storage)", Commands.Run("click Storage"));
		Assert.Equal("Travel", Commands.VisibleActions());
		Commands.Run("click Travel");
		WaitFor(() => EngineHost.loadedLevel == "Storage", 10);
		Assert.Equal("Storage", EngineHost.loadedLevel);
		Assert.Equal("Storage", Var("current-scene-name"));
	}
}
