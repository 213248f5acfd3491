// The `_Console` object of each level with console shortcuts, built before what the level's other builders
// (Scenes*.cs) put there; and the starts that the act menu doesn't list (`dotnet run --project host -- NAME`):
// the demo builds' first scenes, the trailer cards, the older save menu, the bird's crash scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ScenesExtras
{
	/// <summary>
	/// Each level with console shortcuts, and the builder of its `_Console` object. The shortcuts only add
	/// aliases in Awake, so the console works without the scene's art; the commands that the aliases name
	/// find their objects when the level's staging has them.
	/// </summary>
	public static readonly Dictionary<string, Func<DeveloperConsole>> Consoles = new Dictionary<string, Func<DeveloperConsole>>
	{
		{ "GasStation", Console<GasStationConsoleShortcuts> }, { "MarquezFarm", Console<MarquezFarmConsoleShortcuts> },
		{ "ElkhornMine", Console<ElkhornMineConsoleShortcuts> }, { "ElkhornMinePortal", Console<ElkhornMinePortalConsoleShortcuts> },
		{ "Bureau", Console<BureauConsoleShortcuts> }, { "Storage", Console<StorageConsoleShortcuts> },
		{ "Museum", Console<MuseumConsoleShortcuts> }, { "Forest", Console<ForestKitchenConsoleShortcuts> },
		{ "Distillery", Console<DistilleryConsoleShortcuts> },
	};

	/// <summary>Registered after the other levels' contents: puts the `_Console` object before them. Then the
	/// scenes that only `-- NAME` starts.</summary>
	public static void Register()
	{
		foreach (var entry in Consoles)
		{
			Func<DeveloperConsole> console = entry.Value;
			Action contents;
			Scenes.LevelContents.TryGetValue(entry.Key, out contents);
			Scenes.LevelContents[entry.Key] = () => {
				console();
				if (contents != null) contents();
			};
		}
		Scenes.LevelContents["JulianCrashRecovery"] = JulianCrashRecovery;
		Start("MineEntrance", GameStateManager.Act.ActOne, ScenesActOne.MineEntrance);
		Start("DemoInitialScene", GameStateManager.Act.LimitsAndDemonstrations, () => {
			var title = Scenes.Make("_Title").AddComponent<DemoInitialSceneTitleText>();
			title.headingTextRenderer = Heading();
			title.gameObject.SetActive(true);
		});
		Start("IGFTrailerTitles", GameStateManager.Act.ActOne, () => {
			var title = Scenes.Make("_Title").AddComponent<IGFTrailerTitles>();
			title.headingTextRenderer = Heading();
			title.gameObject.SetActive(true);
		});
		Start("InitialSaveGameSelection", GameStateManager.Act.ActOne, () => Scenes.Make("_SaveMenu").AddComponent<InitialSaveGameSelection>().gameObject.SetActive(true));
		EngineHost.RegisterScene("IndiecadeVideo", () => {
			Scenes.BuildLevel("GasStation", GameStateManager.Act.ActOne);
			IndiecadeVideo();
		});
	}

	/// <summary>Registers a scene of the managers (the act set) and what contents builds.</summary>
	public static void Start(string name, GameStateManager.Act act, Action contents)
	{
		EngineHost.RegisterScene(name, () => {
			Scenes.BuildLevel(name, act);
			contents();
		});
	}

	/// <summary>A title card's heading text, active.</summary>
	static TextRenderer Heading()
	{
		var text = Prefabs.Text(Scenes.Make("HeadingText"));
		text.gameObject.SetActive(true);
		return text;
	}

	/// <summary>The bird's crash scene: its conversation, whose end travels back to the flight map.</summary>
	static void JulianCrashRecovery()
	{
		var recovery = Scenes.Make("_CrashRecovery").AddComponent<JulianCrashRecovery>();
		recovery.conversation = new TextAsset("<conversation endingEvent=\"end-julian-crash-conversation\"><scene name=\"intro\" nextScene=\"end\">"
			+ "<line speaker=\"Julian\">(Julian shakes off the crash.)</line></scene></conversation>");
		recovery.gameObject.SetActive(true);
	}

	/// <summary>The station filmed for the festival video, once its opening has played (the opening's camera
	/// holds the view till then): a second in, the actors go and Conway's lamp goes out; a passer-by walks
	/// through; the camera zooms and dollies in over 20 s, then the screen goes black.</summary>
	static void IndiecadeVideo()
	{
		var video = Scenes.Make("IndiecadeVideo").AddComponent<IndiecadeVideo>();
		video.black = Prefabs.Blank("Black", video.gameObject).transform;
		video.character = ScenesActOne.Character("Passerby", "Conway", -10, 0, 5);
		video.character.gameObject.SetActive(true);
		video.characterWalkTo = Scenes.Place("PasserbyGoal", new Vector3(10, 0, 5));
		video.characterWalkByTime = 5;
		video.cameraDuration = 20;
		video.cameraZoomRange = new Vector2(40, 20);
		// The recording drives the camera itself: the station's rig stands down.
		EventManager.AddEventListener("scene-intro-animation-complete", () => {
			CameraRig.main.enabled = false;
			video.gameObject.SetActive(true);
		});
	}

	/// <summary>The `_Console` object: DeveloperConsole, and beside it the shortcuts whose Awake add its aliases.</summary>
	public static DeveloperConsole Console<T>() where T : Component
	{
		var go = Scenes.Make("_Console");
		var console = go.AddComponent<DeveloperConsole>();
		go.AddComponent<T>();
		go.SetActive(true);
		return console;
	}
}
