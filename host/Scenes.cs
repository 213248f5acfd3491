// The host's part of the scenes: engine scenes are not written, so a builder per scene creates the
// GameObjects with the real components that the scripts need there and sets their inspector fields.
// Objects are built inactive, their fields set, then activated, as Unity sets a scene's fields before Awake.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	/// <summary>Each level the scripts load, with the act its GameStateManager is set to.</summary>
	public static readonly Dictionary<string, GameStateManager.Act> Levels = new Dictionary<string, GameStateManager.Act>
	{
		{ "GasStation", GameStateManager.Act.ActOne }, { "MarquezFarm", GameStateManager.Act.ActOne },
		{ "ElkhornValley", GameStateManager.Act.ActOne }, { "ElkhornValleyIntro", GameStateManager.Act.ActOne },
		{ "ElkhornValleyOutro", GameStateManager.Act.ActOne }, { "ElkhornMinePortal", GameStateManager.Act.ActOne },
		{ "ElkhornMine", GameStateManager.Act.ActOne }, { "ElkhornMineRemains", GameStateManager.Act.ActOne },
		{ "Overworld", GameStateManager.Act.ActOne }, { "EndScene", GameStateManager.Act.ActOne },
		{ "Bureau", GameStateManager.Act.ActTwo }, { "Storage", GameStateManager.Act.ActTwo },
		{ "Museum", GameStateManager.Act.ActTwo }, { "MuseumParking", GameStateManager.Act.ActTwo },
		{ "Forest", GameStateManager.Act.ActTwo }, { "OverworldActTwo", GameStateManager.Act.ActTwo },
		{ "Underworld", GameStateManager.Act.ActTwo }, { "EndSceneActTwo", GameStateManager.Act.ActTwo },
		{ "JulianOverworld", GameStateManager.Act.ActTwo }, { "JulianCrashRecovery", GameStateManager.Act.ActTwo },
		{ "LysettesKitchen", GameStateManager.Act.ActThree }, { "Distillery", GameStateManager.Act.ActThree },
		{ "Hotmk", GameStateManager.Act.ActThree }, { "Xanadu", GameStateManager.Act.ActThree },
		{ "Breakdown", GameStateManager.Act.ActThree }, { "TavernActThree", GameStateManager.Act.ActThree },
		{ "Bar", GameStateManager.Act.ActThree }, { "BureauActThree", GameStateManager.Act.ActThree },
		{ "GasStationActThree", GameStateManager.Act.ActThree }, { "StorageActThree", GameStateManager.Act.ActThree },
		{ "ElkhornValleyOutroActThree", GameStateManager.Act.ActThree }, { "OverworldActThree", GameStateManager.Act.ActThree },
		{ "UnderworldActThree", GameStateManager.Act.ActThree }, { "EndSceneActThree", GameStateManager.Act.ActThree },
		{ "Barricade", GameStateManager.Act.ActThree },
		{ "HighwayAirplane", GameStateManager.Act.ActOne }, { "HardTimesWreck", GameStateManager.Act.ActOne },
		{ "MeteorSighting", GameStateManager.Act.ActTwo }, { "MeteorCrater", GameStateManager.Act.ActTwo },
		{ "PhilMortonsVan", GameStateManager.Act.ActTwo }, { "DriveinTheater", GameStateManager.Act.ActThree },
		{ "DemoRoomA", GameStateManager.Act.LimitsAndDemonstrations },
		{ "LowerDepthsRift", GameStateManager.Act.TheEntertainment },
	};

	/// <summary>Extra objects a level holds beyond the managers (its staging scripts, its console).</summary>
	public static readonly Dictionary<string, Action> LevelContents = new Dictionary<string, Action>();

	public static TextAsset Data(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file))) { name = Path.GetFileNameWithoutExtension(file) };
	}

	public static void RegisterAll()
	{
		Prefabs.RegisterAll();
		if (!Midi.InputDevice.InstalledDevices.Contains(Commands.midiDevice)) Midi.InputDevice.InstalledDevices.Add(Commands.midiDevice);
		LevelContents.Clear();
		ScenesActOne.Register();
		ScenesActTwo.Register();
		ScenesActThree.Register();
		ScenesRoad.Register();
		ScenesRoadStops.Register();
		ScenesExtras.Register();
		ScenesXanadu.Register();
		ScenesDeveloperTests.Register();
		ScenesParts.Register();
		EngineHost.RegisterScene("InitialScene", BuildInitialScene);
		EngineHost.RegisterScene("ActSelectionScreen", BuildActSelectionScreen);
		EngineHost.RegisterScene("TitleScene", BuildTitleScene);
		foreach (var level in Levels)
		{
			string name = level.Key;
			GameStateManager.Act act = level.Value;
			EngineHost.RegisterScene(name, () => BuildLevel(name, act));
		}
	}

	/// <summary>Creates an inactive object under an optional parent.</summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.SetActive(true);
		}
		return go;
	}

	/// <summary>An Animation holding the named states, each a clip of the given length (added to the object's
	/// Animation if it has one).</summary>
	public static Animation Anim(GameObject go, float length, params string[] states)
	{
		var animation = go.GetComponent<Animation>();
		if (!animation) animation = go.AddComponent<Animation>();
		foreach (var state in states) animation.AddClip(new AnimationClip { length = length, name = state }, state);
		return animation;
	}

	/// <summary>A box collider that is a trigger.</summary>
	public static BoxCollider Trigger(GameObject go)
	{
		var c = go.AddComponent<BoxCollider>();
		c.isTrigger = true;
		return c;
	}

	/// <summary>An empty marker object where characters stand or go, active from the start.</summary>
	public static Transform Place(string name, Vector3 position)
	{
		var go = Make(name);
		go.transform.position = position;
		go.SetActive(true);
		return go.transform;
	}

	/// <summary>An actor as the inspector holds it: no label, or one shown whatever the variables. Its menu's box
	/// stands a unit nearer the camera than the actor's spot, which often lies in the ground's plane.</summary>
	public static Actor Actor(GameObject go, string label = null)
	{
		var actor = go.AddComponent<Actor>();
		actor.modalDepthBias = -1f;
		actor.labels = new List<ActorLabel>();
		if (label != null) actor.labels.Add(new ActorLabel { condition = "", text = label });
		return actor;
	}

	public static GameObject Camera(GameObject root)
	{
		var cam = Make("Main Camera", root);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFader>();
		cam.AddComponent<AudioListener>();
		// Draws the line art, GUILines and GUIMeshes (the action menu's panel and icons) around the view.
		cam.AddComponent<PrimitiveManager>();
		cam.transform.position = new Vector3(0, 10, -10);
		cam.transform.LookAt(Vector3.zero);
		return cam;
	}

	public static void BuildInitialScene()
	{
		var root = Make("InitialScene");
		Camera(root);
		Make("_Events", root).AddComponent<EventManager>();
		Make("_Input", root).AddComponent<InputManager>();
		Make("_Setup", root).AddComponent<InitialSceneSetup>();
		var title = Make("_Title", root).AddComponent<InitialSceneTitleText>();
		title.headingTextRenderer = Prefabs.Text(Make("HeadingText", root));
		root.SetActive(true);
	}

	/// <summary>The managers that every level and menu uses.</summary>
	public static GameObject Managers(GameStateManager.Act act)
	{
		var root = Make("_Managers");
		Camera(root);
		Make("_Events", root).AddComponent<EventManager>();
		Make("_Debug", root).AddComponent<DebugManager>();
		var state = Make("_GameState", root).AddComponent<GameStateManager>();
		state.gameVariablesXmlFile = Data("GameVariables.xml");
		state.currentAct = act;
		Make("_Input", root).AddComponent<InputManager>();
		var cursor = Make("_Cursor", root);
		cursor.AddComponent<Cursor>();
		var gui = Make("_GUI", root);
		var guiManager = gui.AddComponent<GUIManager>();
		guiManager.dialogBoxPrefab = Prefabs.DialogBox();
		guiManager.dialogTextRendererPrefab = Prefabs.DialogText();
		guiManager.dialogTextRendererButtonPrefab = Prefabs.DialogButton();
		var dialog = Make("_Dialog", root);
		dialog.AddComponent<DialogDisplay>();
		dialog.AddComponent<DialogManager>();
		// The screen's dark overlay, which the dialog-darken/lighten events fade (the demo build's DemoCoya feeds
		// the dialog box from its own fader), and the screen-wide trigger that takes a conversation's clicks off the ground.
		if (act != GameStateManager.Act.LimitsAndDemonstrations) Prefabs.Blank("DialogFader", dialog).AddComponent<DialogFader>();
		// Its screen-space trigger takes its depth from where it stands: far enough along z (DialogOverlay moves it
		// on by 10) to lie behind the conversation's texts and before the ground as the levels' cameras look on.
		var overlay = Make("DialogOverlay", dialog);
		overlay.transform.position = new Vector3(0, 0, 70);
		overlay.AddComponent<DialogOverlay>();
		var pause = Make("_PauseMenu", root).AddComponent<PauseMenu>();
		pause.notesXmlFile = Data("Notes.xml");
		Make("_SceneChange", root).AddComponent<SceneChangeManager>();
		Make("_Audio", root).AddComponent<AudioManager>();
		Make("_AudioEvents", root).AddComponent<AudioEventManager>();
		var graphics = Make("_Graphics", root);
		graphics.AddComponent<GraphicsManager>();
		graphics.AddComponent<ObsoleteManager>();
		return root;
	}

	public static void BuildActSelectionScreen()
	{
		var root = Managers(GameStateManager.Act.ActOne);
		Make("_ActSelection", root).AddComponent<SelectActInterface>();
		root.SetActive(true);
	}

	public static void BuildTitleScene()
	{
		var root = Make("TitleScene");
		Camera(root);
		var title = Make("_Title", root).AddComponent<TitleSceneTitleText>();
		title.headingTextRenderer = Prefabs.Text(Make("HeadingText", root));
		title.subHeadingTextRenderer = Prefabs.Text(Make("SubHeadingText", root));
		root.SetActive(true);
	}

	public static void BuildLevel(string name, GameStateManager.Act act)
	{
		var root = Managers(act);
		root.SetActive(true);
		Action contents;
		if (LevelContents.TryGetValue(name, out contents)) contents();
	}
}
