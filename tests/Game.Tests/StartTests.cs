/*
 * These tests drive the game through EngineHost scene loads and frame waits and through typed
 * Commands, then check the loaded level, the buttons drawn last, game variables and the save
 * file's text. The constructor sends console output into a StringWriter and Dispose restores it,
 * so the title cards printed as "text: ..." lines can be searched. TravelThroughTitleScene holds
 * the shared timing, since every travel passes through TitleScene before its destination. Saved
 * builds the XML line that one saved variable is expected to appear as.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The title card, act menu and the older save menu, travel with the title card, save and continue,
/// the pause menu and the developer console, played through the host's scenes and typed commands.
/// </summary>
public class StartTests : GameTest
{
	/// <summary>
	/// Collects all console output from the test's start, so each check on the card text searches
	/// everything written so far.
	/// </summary>
	readonly StringWriter screen = new StringWriter();
	/// <summary>
	/// Holds the writer that was in place before the test, so Dispose can put it back and later
	/// tests do not write into this instance's buffer.
	/// </summary>
	readonly TextWriter console = Console.Out;

	public StartTests()
	{
		// xUnit builds a new instance for each Fact, so every test starts with an empty buffer.
		Console.SetOut(screen);
	}

	public override void Dispose()
	{
		Console.SetOut(console);
		base.Dispose();
	}

	static string Run(string command)
	{
		return Commands.Run(command);
	}

	static string Saved(string name, object value)
	{
		// For example, Saved("scene-number", 2) gives <variable name="scene-number" value="2" />.
		// The value is joined by its ToString, which for a bool gives "True", so the tests pass
		// the strings "true" and "false" to match the file.
		return "<variable name=\"" + name + "\" value=\"" + value + "\" />";
	}

	/// <summary>The TitleScene's fade (2 s) and its card (1 + 2 + 1 s) until the destination loads.</summary>
	static void TravelThroughTitleScene(string destination)
	{
		// 2.1 s is just past the 2 s fade, so TitleScene must be loaded by now. The next 4.1 s
		// covers the 1 + 2 + 1 s card plus a small margin.
		Wait(2.1f);
		Assert.Equal("TitleScene", EngineHost.loadedLevel);
		Wait(4.1f);
		Assert.Equal(destination, EngineHost.loadedLevel);
	}

	[Fact]
	public void StartActOneFromTheTitleCardResetsTheActSavesAndTravelsToGasStation()
	{
		EngineHost.LoadScene("InitialScene");
		Wait(3);
		// The card that InitialSceneTitleText parses, three words a line each, shown on the screen.
		string title = Targets.TextOf(((InitialSceneTitleText)UnityEngine.Object.FindObjectsOfType(typeof(InitialSceneTitleText))[0]).headingTextRenderer).Trim();
		Assert.Equal(3, title.Split('\n').Length);
		Assert.Contains("text: " + title, screen.ToString());
		Wait(2.1f);
		Assert.Equal("ActSelectionScreen", EngineHost.loadedLevel);
		GameStateManager.main.SetGameVar("picked-up-d20", true);
		GameStateManager.main.SetGameVar("two:bureau-hermit-crabs", true);

		Assert.Equal("(clicked button Start Act I)", Run("click Start Act I"));

		Assert.False(GameStateManager.main.CheckCondition("picked-up-d20"));
		Assert.True(GameStateManager.main.CheckCondition("two:bureau-hermit-crabs"));
		// The reset is already in the save file before the travel begins.
		Assert.Contains(Saved("picked-up-d20", "false"), SaveFileText());
		TravelThroughTitleScene("GasStation");
		Assert.Contains("text: ACT I,\nSCENE I", screen.ToString());
	}

	[Fact]
	public void TheActMenuListsEachActFromTheSaveAndQuitEnds()
	{
		Level();
		GameStateManager.main.SetGameVar("act-one-started", true);
		GameStateManager.main.SetGameVar("two:act-two-started", true);
		GameStateManager.main.SetGameVar("two:act-two-finished", true);
		GameStateManager.main.Save();
		EngineHost.LoadScene("ActSelectionScreen");
		EngineHost.RunFrames(2);

		Assert.Equal(new[] { "Restart Act I", "Continue Act I", "Restart Act II", "Start Act III", "Quit" }, GUI.lastButtons);
		Run("click Quit");
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void TravelToSceneShowsActAndSceneThenLoadsTheDestinationAndSavesWhereThePlayerIs()
	{
		Level();

		SceneChangeManager.main.TravelToScene("MarquezFarm");

		// MarquezFarm is scene 2, which is why its card reads SCENE II.
		Assert.Equal(2, GameStateManager.main.GetGameVar("scene-number").ToInteger());
		Assert.Equal("MarquezFarm", Var("current-scene-name"));
		Assert.Contains(Saved("scene-number", 2), SaveFileText());
		Assert.Contains(Saved("current-scene-name", "MarquezFarm"), SaveFileText());
		TravelThroughTitleScene("MarquezFarm");
		Assert.Contains("text: ACT I,\nSCENE II", screen.ToString());
		Assert.Contains("text: MÁRQUEZ\nFARMHOUSE", screen.ToString());
	}

	[Fact]
	public void TravelWithoutTitlesShowsNoCardAndTitlesForAnUnknownSceneThrow()
	{
		Level();
		// Only this call, with an unknown name and one false argument, is expected to throw. The
		// next call must then show no ACT card and leave scene-number at 1.
		Assert.Throws<Exception>(() => SceneChangeManager.main.TravelToScene("Nowhere", false));

		SceneChangeManager.main.TravelToScene("Overworld", false, false);

		TravelThroughTitleScene("Overworld");
		Assert.DoesNotContain("text: ACT", screen.ToString());
		Assert.Equal(1, GameStateManager.main.GetGameVar("scene-number").ToInteger());
	}

	[Fact]
	public void ASaveIsReadBackByANewStartWhoseContinueReturnsToTheSavedScene()
	{
		Level();
		GameStateManager.main.SetGameVar("act-one-started", true);
		GameStateManager.main.SetGameVar("met-joseph", true);
		GameStateManager.main.SetGameVar("scene-number", 2);
		GameStateManager.main.SetGameVar("current-scene-name", "MarquezFarm");
		GameStateManager.main.Save();
		Assert.Contains(Saved("met-joseph", "true"), SaveFileText());

		// A new start of the program.
		EngineHost.Reset();
		// Clearing GameSettings._main and registering the scenes again means the checks below can
		// only pass if the state is read back from the save file.
		GameSettings._main = null;
		Scenes.RegisterAll();
		EngineHost.LoadScene("ActSelectionScreen");
		EngineHost.RunFrames(2);
		Assert.True(GameStateManager.main.CheckCondition("met-joseph"));
		Assert.Equal(2, GameStateManager.main.GetGameVar("scene-number").ToInteger());

		Run("click Continue Act I");

		TravelThroughTitleScene("MarquezFarm");
		Assert.Contains("text: ACT I,\nSCENE II", screen.ToString());
	}

	[Fact]
	public void TheOlderSaveMenuContinuesToTheSavedScene()
	{
		Level();
		GameStateManager.main.SetGameVar("current-scene-name", "MarquezFarm");
		GameStateManager.main.Save();
		EngineHost.LoadScene("InitialSaveGameSelection");
		EngineHost.RunFrames(2);

		// The older menu reaches the saved scene through the same TitleScene travel as the act
		// menu.
		Assert.Equal("(clicked button Continue game)", Run("click Continue game"));

		TravelThroughTitleScene("MarquezFarm");
	}

	[Fact]
	public void TheOlderSaveMenuRestartsActOneFromItsFirstScene()
	{
		Level();
		GameStateManager.main.SetGameVar("met-joseph", true);
		GameStateManager.main.SetGameVar("current-scene-name", "MarquezFarm");
		GameStateManager.main.Save();
		EngineHost.LoadScene("InitialSaveGameSelection");
		EngineHost.RunFrames(2);

		Run("click Restart Act I");

		// Restarting clears met-joseph in the saved file, not only in memory.
		Assert.Contains(Saved("met-joseph", "false"), SaveFileText());
		TravelThroughTitleScene("GasStation");
	}

	[Fact]
	public void EscapeOpensThePauseMenuWhoseChangesReachTheSettingsFileAndSaveAndQuitSaves()
	{
		Level();
		GameStateManager.main.SetGameVar("met-joseph", true);

		Run("key Escape");
		Assert.True(PauseMenu.main.isPaused);
		Run("click Change text speed");
		Run("click Switch to Sudden");
		// The setting reaches settings.krz in the save folder as soon as it is switched, before
		// the menu is left.
		Assert.Contains("<setting name=\"textSpeed\" value=\"Sudden\" />", File.ReadAllText(Path.Combine(SaveGame.GetSaveFolder(), "settings.krz")));
		Run("click Back");
		Run("click Save and Quit");
		Run("click Quit");

		Assert.True(EngineHost.quitRequested);
		Assert.Contains(Saved("met-joseph", "true"), SaveFileText());
	}

	[Fact]
	public void WhileSavingIsDisabledThePauseMenuQuitsWithoutSaving()
	{
		Level();
		// The event is fired before Escape, so the pause menu is built without its Save and Quit
		// button.
		EventManager.TriggerEvent("disable-save");
		GameStateManager.main.SetGameVar("met-joseph", true);
		Run("key Escape");

		Assert.Contains("Quit", GUI.lastButtons);
		Assert.DoesNotContain("Save and Quit", GUI.lastButtons);
		Run("click Quit");
		Run("click Quit");

		Assert.True(EngineHost.quitRequested);
		// The file still reads false, so the true set in memory was never saved.
		Assert.Contains(Saved("met-joseph", "false"), SaveFileText());
	}

	[Fact]
	public void TheGasStationConsoleAliasBasementWarpFiresGrabD20()
	{
		Level();
		ScenesExtras.Console<GasStationConsoleShortcuts>();
		int heard = 0;
		EventManager.AddEventListener("grab-d20", () => heard++);

		// The alias resolves to a method on the _Console object's GasStationConsoleShortcuts
		// component, and running it fires grab-d20 once.
		Assert.Equal("Ran _Console.GasStationConsoleShortcuts.BasementWarp()", Run("console BasementWarp"));
		Assert.Equal(1, heard);
	}

	[Fact]
	public void AnAliasPassesTheWordsTypedAfterItToItsMethod()
	{
		Level();
		ScenesExtras.Console<BureauConsoleShortcuts>();
		int heard = 0;
		EventManager.AddEventListener("elevator-arrive-3", () => heard++);

		// The word after the alias reaches the method as its argument, so exactly that event is
		// fired.
		Run("console TriggerEvent elevator-arrive-3");

		Assert.Equal(1, heard);
	}

	[Fact]
	public void TheConsoleConvertsTypedArgumentsAndReportsWhatItCannotRun()
	{
		Level();
		DeveloperConsole console = ScenesExtras.Console<GasStationConsoleShortcuts>();

		// A full command names the object, component and method, and the typed "true" is turned
		// into the value that SetGameVar receives.
		console.Execute("_GameState.GameStateManager.SetGameVar met-joseph true");
		Assert.True(GameStateManager.main.CheckCondition("met-joseph"));
		// Each failure is named at the first step that cannot be resolved: the command, then the
		// object, the component, the method, and finally an exception thrown by the call itself.
		Assert.StartsWith("Unknown command 'Teleport'", console.Execute("Teleport"));
		Assert.StartsWith("No object named 'GasStation'", console.Execute("SkipToBasement"));
		Assert.StartsWith("Object '_GameState' has no component 'Bogus'", console.Execute("_GameState.Bogus.Save"));
		Assert.StartsWith("Component 'GameStateManager' on '_GameState' has no method 'Fly'", console.Execute("_GameState.GameStateManager.Fly"));
		Assert.StartsWith("_GameState.GameStateManager.GetGameVar failed: Exception: No such game variable", console.Execute("_GameState.GameStateManager.GetGameVar nobody"));
	}
}
