using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>J17 road map, J18 radio, J19 underworld exits, J20 bird flight map, J38 road stops.</summary>
public class RoadTests : GameTest
{
	/// <summary>Aims the game's cursor at a point and presses there, as a player would (a press counts
	/// only a quarter second after the last one, so a fresh level waits that long first).</summary>
	static void ClickAt(Vector3 world)
	{
		Wait(0.3f);
		Commands.AimCursor(Camera.main.WorldToViewportPoint(world));
		EngineHost.RunFrames(2);
		EngineHost.PressMouseButton(0);
		EngineHost.RunFrames(3);
	}

	static float Flat(Vector3 a, Vector3 b)
	{
		a.y = b.y = 0;
		return Vector3.Distance(a, b);
	}

	[Fact]
	public void TruckStartsAtItsLocationDrivesToAClickAndALocationSavesTheOdometerAndTravels()
	{
		Level(GameStateManager.Act.ActTwo);
		GameStateManager.main.SetGameVar("overworld-location", "Storage");
		ScenesRoad.Overworld("OverworldActTwo");
		EngineHost.RunFrames(3);
		Transform truck = OverworldTruck.main.transform;
		Transform storage = GameObject.Find("Storage").transform;
		Assert.Equal(0, Flat(truck.position, storage.position), 2);

		Vector3 museum = GameObject.Find("Museum").transform.position;
		ClickAt(museum);
		Wait(6);
		Assert.True(Flat(truck.position, museum) < 0.5f, "truck at " + truck.position);

		GameObject.Find("Museum").GetComponent<Actor>().OnModalAction("Travel");
		Wait(1.5f);
		string save = SaveFileText();
		Assert.Contains("name=\"odometer\" value=\"" + (int)OverworldTruck.main.odometer + "\"", save);
		Assert.True(OverworldTruck.main.odometer >= 1);
		Wait(3);
		Assert.Equal("TitleScene", EngineHost.loadedLevel);
		Assert.Equal("MuseumParking", GlobalPersistentState.Get().sceneNameToLoad);
	}

	[Fact]
	public void TreeEventBreaksTheTruckDownAndTheMapLaterStartsWhereItStopped()
	{
		Level(GameStateManager.Act.ActThree);
		ScenesRoad.Overworld("OverworldActThree");
		((OverworldTreeEvent)Object.FindObjectsOfType(typeof(OverworldTreeEvent))[0]).travelDistance = 2;
		int conversations = 0;
		EventManager.AddEventListener("start-conversation", () => conversations++);
		ClickAt(new Vector3(10, 0, -10));
		Wait(4);
		Assert.Equal(1, conversations);
		Vector3 stopped = OverworldTruck.main.transform.position;
		Wait(1);
		Assert.Equal(stopped, OverworldTruck.main.transform.position);

		EventManager.TriggerEvent("end-breakdown-conversation");
		Wait(4);
		Assert.Equal("breakdown", Var("overworld-location"));
		Assert.Equal("TitleScene", EngineHost.loadedLevel);
		Assert.Equal("Breakdown", GlobalPersistentState.Get().sceneNameToLoad);

		EngineHost.LoadScene("OverworldActThree");
		EngineHost.RunFrames(3);
		Assert.True(Vector3.Distance(stopped, OverworldTruck.main.transform.position) < 0.01f);
	}

	[Fact]
	public void DiscoverableIconShowsOnceItsDiscoverableConditionHolds()
	{
		Level(GameStateManager.Act.ActThree);
		GameStateManager.main.SetGameVar("breakdown-happened", "true");
		var icon = Prefabs.Blank("TavernIcon", null).AddComponent<OverworldDiscoverableLocationIcon>();
		icon.discoverableCondition = "breakdown-happened";
		icon.gameObject.SetActive(true);
		EngineHost.RunFrames(2);
		Assert.True(icon.renderer.enabled);
	}

	static void ClickScreen(string button)
	{
		Wait(0.3f);
		Commands.AimCursor(GameObject.Find(button).transform.position);
		EngineHost.RunFrames(2);
		EngineHost.PressMouseButton(0);
		EngineHost.RunFrames(3);
	}

	static float Volume(string station)
	{
		return GameObject.Find(station).GetComponent<AudioSource>().volume;
	}

	/// <summary>The act three road map, its radio able to find the zero station.</summary>
	static void ZeroStationMap()
	{
		Level(GameStateManager.Act.ActThree);
		GameStateManager.main.SetGameVar("breakdown-happened", "true");
		GameStateManager.main.SetGameVar("lower-depths-harry-gave-zero-directions", "true");
		ScenesRoad.Overworld("OverworldActThree");
	}

	[Fact]
	public void RadioVolumesFollowTheFrequencyAndTheZeroStationTalksOnceThenLeadsToTheBarricade()
	{
		ZeroStationMap();
		int conversations = 0;
		EventManager.AddEventListener("start-conversation", () => conversations++);

		ClickScreen("SeekUp");
		Wait(1);
		Assert.Equal(1f, Volume("KRZ"), 2);
		Assert.Equal(0f, Volume("Gospel"));
		// The key held for half a second: pressed in each of its 25 frames.
		for (int frame = 0; frame < 25; frame++)
		{
			EngineHost.PressKey(KeyCode.RightArrow);
			EngineHost.RunFrames(1);
		}
		Wait(0.2f);
		Assert.InRange(Volume("KRZ"), 0.2f, 0.5f);

		ClickScreen("SeekUp");
		Wait(4);
		Assert.Equal(1, conversations);
		Assert.False(Marker.main.unlocked);
		EventManager.TriggerEvent("end-conversation");
		EventManager.TriggerEvent("end-magic-station-conversation");

		ClickAt(new Vector3(20, 0, -20));
		Wait(4);
		Assert.True(Vector3.Distance(GameObject.Find("Bike").transform.position, OverworldTruck.main.transform.position) < 4, "the bike follows the truck");
		Wait(6);
		Assert.Equal(1, conversations);
		Assert.Equal("Barricade", EngineHost.loadedLevel);
	}

	[Fact]
	public void RadioHintsAtTheWrongStationAfterTenSeconds()
	{
		ZeroStationMap();
		int conversations = 0;
		EventManager.AddEventListener("start-conversation", () => conversations++);
		ClickScreen("SeekUp");
		Wait(9);
		Assert.Equal(0, conversations);
		Wait(3);
		Assert.Equal(1, conversations);
	}

	[Fact]
	public void UnderworldEntranceAndExitSaveTheLocationAndLoadTheScenes()
	{
		Level(GameStateManager.Act.ActTwo);
		var door = Add<Actor>("Stairs");
		door.labels = new List<ActorLabel>();
		var down = door.gameObject.AddComponent<SwitchToUnderworldAction>();
		down.action = "Down";
		down.movePlayer = false;
		down.currentUnderworldLocationName = "Storage";
		door.gameObject.SetActive(true);
		EngineHost.RunFrames(2);
		door.Trigger("Down");
		Wait(4);
		Assert.Equal("Underworld", EngineHost.loadedLevel);
		Assert.Contains("<variable name=\"underworld-location\" value=\"Storage\"", SaveFileText());
		Assert.Contains("<variable name=\"current-scene-name\" value=\"Underworld\"", SaveFileText());

		EngineHost.RunFrames(3);
		GameObject.Find("Bureau").GetComponent<Actor>().Trigger("Travel");
		Wait(1.5f);
		Assert.Contains("<variable name=\"underworld-location\" value=\"Bureau\"", SaveFileText());
		Wait(3);
		Assert.Equal("TitleScene", EngineHost.loadedLevel);
		Assert.Equal("Bureau", GlobalPersistentState.Get().sceneNameToLoad);
	}

	[Fact]
	public void BirdFliesToTheClickedPointAndTheLandmarkThereLabelsItself()
	{
		Level(GameStateManager.Act.ActTwo);
		ScenesRoad.JulianOverworld();
		var bird = (JulianOverworldBird)Object.FindObjectsOfType(typeof(JulianOverworldBird))[0];
		Vector3 museum = new Vector3(20, 0, 0);
		ClickAt(museum);
		Assert.True(Flat(bird.target.position, museum) < 0.5f);
		Assert.True(bird.hitTarget);
		Wait(10);
		Assert.True(Flat(bird.transform.position, museum) < 2 * bird.orbitRadius, "bird at " + bird.transform.position);
		Assert.Equal("MUSEUM OF DWELLINGS", JulianOverworldLabel.main.labelText.text);
	}

	[Fact]
	public void FlightPrototypeFliesToTheClickedPoint()
	{
		Level(GameStateManager.Act.ActTwo);
		var ground = Add<BoxCollider>("Ground");
		ground.size = new Vector3(200, 0.02f, 200);
		var target = Scenes.Make("Target").transform;
		var julian = Add<JulianFlightTest>("Julian");
		julian.gameObject.layer = 2;
		julian.target = target;
		julian.groundSpeed = 6; julian.angularSpeed = 90; julian.elevationSpeed = 2; julian.orbitRadius = 4;
		julian.smoothTime = 0.5f; julian.elevationRange = new Vector2(2, 6);
		var marker = Add<JulianFlightTestMarker>("Marker");
		marker.julian = julian;
		marker.lines = Prefabs.Blank("Lines", marker.gameObject).transform;
		var trigger = ground.gameObject.AddComponent<JulianFlightTestTrigger>();
		trigger.target = target;
		trigger.marker = marker;
		foreach (var go in new Component[] { ground, target, julian, marker }) go.gameObject.SetActive(true);
		Camera.main.transform.position = new Vector3(0, 60, 0);
		Camera.main.transform.eulerAngles = new Vector3(90, 0, 0);

		ClickAt(new Vector3(-15, 0, 10));
		Assert.True(Flat(target.position, new Vector3(-15, 0, 10)) < 0.5f);
		Wait(10);
		Assert.True(Flat(julian.transform.position, target.position) < 2 * julian.orbitRadius, "flyer at " + julian.transform.position);
	}

	[Fact]
	public void CrashRecoveryConversationLeadsBackToTheFlightMap()
	{
		Level(GameStateManager.Act.ActTwo);
		var recovery = Add<JulianCrashRecovery>("_CrashRecovery");
		recovery.conversation = new TextAsset("<conversation endingEvent=\"end-julian-crash-conversation\"><scene name=\"intro\"><line speaker=\"Julian\">Again.</line></scene></conversation>");
		recovery.gameObject.SetActive(true);
		EngineHost.RunFrames(3);
		Assert.True(DialogManager.main.dialogRunning);
		EventManager.TriggerEvent("end-julian-crash-conversation");
		Wait(4);
		Assert.Equal("JulianOverworld", EngineHost.loadedLevel);
	}

	[Fact]
	public void RoadStopsMarkTheirVisit()
	{
		Level(GameStateManager.Act.ActTwo);
		var conway = Add<NavMeshAgent>("Conway").gameObject.AddComponent<CharacterManager>();
		var crater = Add<MeteorCrater>("_Crater");
		crater.conway = conway;
		crater.conwayInitialPosition = Scenes.Make("ConwayStart").transform;
		crater.conwayInitialPosition.position = new Vector3(3, 0, 1);
		var wreck = Add<HardTimesWreck>("_Wreck");
		wreck.ambienceSound = new AudioClip("wreck-ambience", 1f);
		wreck.suspenseSound = new AudioClip("wreck-suspense", 1f);
		var van = Add<PhilMortonsVanStaging>("_Van");
		van.phil = Scenes.Anim(Scenes.Make("Phil"), 1f, "PhilMortonsVanPhilIdle").transform;
		foreach (var c in new Component[] { conway, crater, wreck, van, van.phil }) c.gameObject.SetActive(true);
		EngineHost.RunFrames(2);
		foreach (var v in new[] { "overworld-saw-crater", "visited-hard-times-wreck", "underworld-saw-phil-mortons-van" })
			Assert.True(GameStateManager.main.CheckCondition(v), v);
		Assert.Equal(new Vector3(3, 0, 1), conway.agent.destination);
	}

	[Fact]
	public void HighwayAirplaneIsMarkedVisitedAndCreepsForward()
	{
		Level(GameStateManager.Act.ActOne);
		var plane = Add<HighwayAirplane>("_Airplane");
		foreach (var part in new[] { "root", "pivot", "wheels", "truckBody", "truckGlow", "truckLines" })
			typeof(HighwayAirplane).GetField(part).SetValue(plane, Scenes.Make(part, plane.gameObject).transform);
		plane.man1 = Scenes.Anim(Scenes.Make("Man1", plane.gameObject), 1f, "HighwayAirplaneMan1Pushing").transform;
		plane.man2 = Scenes.Anim(Scenes.Make("Man2", plane.gameObject), 1f, "HighwayAirplaneMan2Pushing").transform;
		plane.gameObject.SetActive(true);
		Wait(2);
		Assert.True(GameStateManager.main.CheckCondition("overworld-visited-airplane"));
		Assert.True(plane.root.localPosition.z > plane.startZ + 0.4f);
	}

	[Fact]
	public void MeteorFallsOnEnteringAndTheEventBeginsThreeSecondsAfterItsCue()
	{
		Level(GameStateManager.Act.ActTwo);
		var sighting = Add<MeteorSighting>("_Sighting");
		Scenes.Anim(sighting.gameObject, 1f, "MeteorSightingMeteorFall");
		sighting.ambientAlbedoObjects = new Transform[0];
		sighting.ambientEmitObjects = new Transform[0];
		sighting.tail = Prefabs.Blank("Tail", sighting.gameObject).transform;
		sighting.meteor = Prefabs.Blank("Meteor", sighting.gameObject).transform;
		sighting.meteorGlow = Prefabs.Blank("Glow", sighting.gameObject).transform;
		sighting.meteorLight = Scenes.Make("Light", sighting.gameObject).AddComponent<Light>();
		sighting.gameObject.SetActive(true);
		float began = -1;
		EventManager.AddEventListener("begin-meteor-event", () => began = Time.time);
		EngineHost.RunFrames(2);
		EventManager.TriggerEvent("enter-meteor");
		Assert.True(sighting.animation["MeteorSightingMeteorFall"].enabled);
		float cue = Time.time;
		EventManager.TriggerEvent("pre-begin-meteor-event");
		Wait(4);
		Assert.Equal(3f, began - cue, 1);
	}

	[Fact]
	public void DriveInTheaterGoesOnWhileTheStayVariableHoldsElseBackToTheMap()
	{
		Level(GameStateManager.Act.ActThree);
		var theater = Add<DriveinTheaterStaging>("_Theater");
		foreach (var n in new[] { "", "-two", "-three" })
		{
			var field = typeof(DriveinTheaterStaging).GetField(n == "" ? "conversation" : n == "-two" ? "conversationTwo" : "conversationThree");
			field.SetValue(theater, new TextAsset("<conversation endingEvent=\"end-theater-conversation" + n + "\"><scene name=\"intro\"><line speaker=\"Conway\">Quiet.</line></scene></conversation>"));
		}
		theater.gameObject.SetActive(true);
		int conversations = 0;
		EventManager.AddEventListener("start-conversation", () => conversations++);
		Wait(47);
		Assert.Equal(1, conversations);
		Assert.Equal("Theater", Var("overworld-location"));

		GameStateManager.main.SetGameVar("overworld-theater-one-stay", "true");
		EventManager.TriggerEvent("end-conversation");
		EventManager.TriggerEvent("end-theater-conversation");
		Wait(7);
		Assert.Equal(2, conversations);
		EventManager.TriggerEvent("end-conversation");
		EventManager.TriggerEvent("end-theater-conversation-two");
		Wait(5);
		Assert.Equal("OverworldActThree", EngineHost.loadedLevel);
		EngineHost.RunFrames(3);
		Assert.True(Flat(OverworldTruck.main.transform.position, GameObject.Find("Theater").transform.position) < 0.01f);
	}

	[Fact]
	public void BarricadeMarksTheUnderworldVisitedAndLoadsIt()
	{
		Level(GameStateManager.Act.ActThree);
		EngineHost.LoadScene("Barricade");
		Wait(14);
		Assert.True(GameStateManager.main.CheckCondition("underworld-visited"));
		Assert.Equal("UnderworldActThree", EngineHost.loadedLevel);
	}
}
