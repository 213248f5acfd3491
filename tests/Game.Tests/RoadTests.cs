/*
 * Plays the road maps as a player would: clicks aimed through the main camera or given to the
 * console, waits in game seconds, then checks where the truck, bird or flyer stands, which
 * conversations start, what the save file records and which scene loads next. ClickAt and
 * ClickScreen aim the cursor and press the mouse, while Visit, TravelTo and DriveBack use the
 * console's click command and assert its echoed replies. Leaving a map for a stop passes through
 * TitleScene, with the persistent state naming the scene to load after it. Event listeners are
 * always added before the action that should fire them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The road map, radio, underworld exits, bird flight map and road stops.</summary>
public class RoadTests : GameTest
{
	/// <summary>Aims the game's cursor at a point and presses there, as a player would (a press counts
	/// only a quarter second after the last one, so a fresh level waits that long first).</summary>
	static void ClickAt(Vector3 world)
	{
		Wait(0.3f);
		// The world point becomes the 0-to-1 viewport point that AimCursor takes; two frames let
		// the aim register before the press, and three let the click be handled.
		Commands.AimCursor(Camera.main.WorldToViewportPoint(world));
		EngineHost.RunFrames(2);
		EngineHost.PressMouseButton(0);
		EngineHost.RunFrames(3);
	}

	/// <summary>
	/// Horizontal distance, ignoring height: (0, 5, 0) and (3, 0, 4) give 5. Vector3 is a struct,
	/// so zeroing y changes only these copies, not the caller's.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b)
	{
		a.y = b.y = 0;
		return Vector3.Distance(a, b);
	}

	[Fact]
	public void TruckStartsAtItsLocationDrivesToAClickAndALocationSavesTheOdometerAndTravels()
	{
		Level(GameStateManager.Act.ActTwo);
		// The location is set before the map is built, so the truck starts on the Storage object.
		GameStateManager.main.SetGameVar("overworld-location", "Storage");
		ScenesRoad.Overworld("OverworldActTwo");
		EngineHost.RunFrames(3);
		Transform truck = OverworldTruck.main.transform;
		Transform storage = GameObject.Find("Storage").transform;
		Assert.Equal(0, Flat(truck.position, storage.position), 2);
		// Julian rides along over the map, set beside the truck at the start.
		Assert.True(Flat(GameObject.Find("Julian").transform.position, truck.position) < 2, "Julian at " + GameObject.Find("Julian").transform.position);

		Vector3 museum = GameObject.Find("Museum").transform.position;
		ClickAt(museum);
		Wait(6);
		Assert.True(Flat(truck.position, museum) < 0.5f, "truck at " + truck.position);

		// The Travel action saves the odometer before the scene change; the save holds it cut to
		// an int, and it reads at least 1 after the drive.
		GameObject.Find("Museum").GetComponent<Actor>().OnModalAction("Travel");
		Wait(1.5f);
		string save = SaveFileText();
		Assert.Contains("name=\"odometer\" value=\"" + (int)OverworldTruck.main.odometer + "\"", save);
		Assert.True(OverworldTruck.main.odometer >= 1);
		Wait(3);
		// The map exits to TitleScene, which is told to load the stop, MuseumParking, next.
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
		// The truck stays where the breakdown stopped it.
		Assert.Equal(stopped, OverworldTruck.main.transform.position);

		// Ending the conversation records the location as breakdown and leaves by way of
		// TitleScene for the Breakdown scene.
		EventManager.TriggerEvent("end-breakdown-conversation");
		Wait(4);
		Assert.Equal("breakdown", Var("overworld-location"));
		Assert.Equal("TitleScene", EngineHost.loadedLevel);
		Assert.Equal("Breakdown", GlobalPersistentState.Get().sceneNameToLoad);

		EngineHost.LoadScene("OverworldActThree");
		EngineHost.RunFrames(3);
		// Reloaded, the map starts the truck within 0.01 of where it stopped.
		Assert.True(Vector3.Distance(stopped, OverworldTruck.main.transform.position) < 0.01f);
	}

	[Fact]
	public void TavernIconShowsOnceTheBreakdownHasHappened()
	{
		EngineHost.LoadScene("OverworldActThree");
		Wait(1);
		var icon = GameObject.Find("TavernIcon").renderer;
		Assert.False(icon.enabled);
		// The icon is not updated at once; it shows within 2.5 seconds of the variable being set.
		GameStateManager.main.SetGameVar("breakdown-happened", "true");
		Wait(2.5f);
		Assert.True(icon.enabled);
	}

	static void ClickScreen(string button)
	{
		Wait(0.3f);
		// Unlike ClickAt, the button's position is passed as is, with no camera conversion.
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
		// Both variables are set before the map loads, so the radio can reach the zero station.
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

		// One seek locks onto KRZ at full volume, with the gospel station silent.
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
		// Half a second of right arrow detunes the radio, dropping KRZ to between 0.2 and 0.5.
		Assert.InRange(Volume("KRZ"), 0.2f, 0.5f);

		// The next seek finds the zero station, which starts one conversation and locks the marker
		// until both end events are sent.
		ClickScreen("SeekUp");
		Wait(4);
		Assert.Equal(1, conversations);
		Assert.False(Marker.main.unlocked);
		EventManager.TriggerEvent("end-conversation");
		EventManager.TriggerEvent("end-magic-station-conversation");

		ClickAt(new Vector3(20, 0, -20));
		Wait(4);
		// The truck crossed the road: its name shows in the map's corner.
		Assert.Equal("MAIN ST", OverworldLabel.main.labelText.text);
		// The bike keeps within 4 units of the truck.
		Assert.True(Vector3.Distance(GameObject.Find("Bike").transform.position, OverworldTruck.main.transform.position) < 4, "the bike follows the truck");
		Wait(6);
		// Still one conversation: the zero station talks only once, and the drive then loads
		// Barricade.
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
		// No conversation after 9 seconds, one by 12: the hint comes ten seconds after seeking to
		// a station.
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
		// An empty label list is given, so the actor needs no labels set up.
		door.labels = new List<ActorLabel>();
		var down = door.gameObject.AddComponent<SwitchToUnderworldAction>();
		down.action = "Down";
		// With movePlayer false, the action goes to the underworld without walking the player
		// first.
		down.movePlayer = false;
		down.currentUnderworldLocationName = "Storage";
		door.gameObject.SetActive(true);
		EngineHost.RunFrames(2);
		door.Trigger("Down");
		Wait(4);
		Assert.Equal("Underworld", EngineHost.loadedLevel);
		Assert.Contains("<variable name=\"underworld-location\" value=\"Storage\"", SaveFileText());
		Assert.Contains("<variable name=\"current-scene-name\" value=\"Underworld\"", SaveFileText());
		EngineHost.RunFrames(2);
		// Two frames after the load, some audio source plays the underworld ambience clip.
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).clip != null && ((AudioSource)s).clip.name == "underworld-ambience" && ((AudioSource)s).isPlaying);

		EngineHost.RunFrames(3);
		GameObject.Find("Bureau").GetComponent<Actor>().Trigger("Travel");
		Wait(1.5f);
		// Travel saves the new location before the change, and TitleScene then loads Bureau.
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
		// The bird's target is set at the click at once, within 0.5 of it.
		Assert.True(Flat(bird.target.position, museum) < 0.5f);
		Assert.True(bird.hitTarget);
		Wait(10);
		// The bird circles the target, so it is checked within two orbit radii, and the label
		// names the landmark there.
		Assert.True(Flat(bird.transform.position, museum) < 2 * bird.orbitRadius, "bird at " + bird.transform.position);
		Assert.Equal("MUSEUM OF DWELLINGS", JulianOverworldLabel.main.labelText.text);
	}

	[Fact]
	public void FlightPrototypeFliesToTheClickedPointWithItsPulseAndCameraFollowing()
	{
		EngineHost.LoadScene("JulianFlightTest");
		var julian = GameObject.Find("Julian").GetComponent<JulianFlightTest>();

		ClickAt(new Vector3(-15, 0, 10));
		Assert.True(Flat(julian.target.position, new Vector3(-15, 0, 10)) < 0.5f);
		Wait(10);
		Assert.True(Flat(julian.transform.position, julian.target.position) < 2 * julian.orbitRadius, "flyer at " + julian.transform.position);
		// The pulse sits on the flyer, and the camera root is within 0.5 of it.
		Assert.True(Flat(GameObject.Find("Pulse").transform.position, julian.transform.position) < 0.01f);
		Assert.True(Flat(GameObject.Find("CameraRoot").transform.position, julian.transform.position) < 0.5f);
	}

	[Fact]
	public void CrashRecoveryConversationLeadsBackToTheFlightMap()
	{
		EngineHost.LoadScene("JulianCrashRecovery");
		EngineHost.RunFrames(3);
		// The conversation starts within three frames; clicking the default end button leads to
		// the bird's map.
		Assert.True(DialogManager.main.dialogRunning);
		Wait(3);
		Commands.Click(DialogManager.DEFAULT_END_BUTTON_TEXT);
		Wait(4);
		Assert.Equal("JulianOverworld", EngineHost.loadedLevel);
	}

	/// <summary>Loads the road map as the host builds it, drives to the place by clicks (by way of the
	/// places between, as the map shows only what is near the truck) and travels to its stop.</summary>
	static void Visit(string map, string stop, string place, params string[] via)
	{
		EngineHost.LoadScene(map);
		TravelTo(stop, place, via);
	}

	/// <summary>
	/// Three seconds let the map start; each place between is clicked first, as the map shows only
	/// what is near the truck, and the scene is polled for up to ten seconds.
	/// </summary>
	static void TravelTo(string stop, string place, params string[] via)
	{
		Wait(3);
		foreach (string p in via) Assert.Equal("(walked to " + p + ")", Commands.Run("click " + p));
		Assert.Equal("(walked to " + place + ")", Commands.Run("click " + place));
		Assert.Equal("(clicked Travel)", Commands.Run("click Travel"));
		WaitFor(() => EngineHost.loadedLevel == stop, 10);
		Assert.Equal(stop, EngineHost.loadedLevel);
		Wait(1);
	}

	/// <summary>Walks to the truck, takes its action and waits for the map; the truck stands at the place
	/// (on a road map: the underworld's truck starts where it is built).</summary>
	static void DriveBack(string action, string map, string place)
	{
		Assert.Equal("(walked to Truck)", Commands.Run("click Truck"));
		Assert.Equal("(clicked " + action + ")", Commands.Run("click " + action));
		WaitFor(() => EngineHost.loadedLevel == map, 10);
		Assert.Equal(map, EngineHost.loadedLevel);
		EngineHost.RunFrames(3);
		// A null place skips the position check, for the underworld's truck starts where it is
		// built.
		if (place != null) Assert.True(Flat(GameObject.FindWithTag("Player").transform.position, GameObject.Find(place).transform.position) < 0.01f);
	}

	static void EndConversation()
	{
		// Waits up to ten seconds for the close option, then a second for the conversation to end.
		WaitFor(() => Commands.VisibleOptions().Contains("×"), 10);
		Commands.Run("click ×");
		Wait(1);
	}

	[Fact]
	public void HighwayAirplaneCreepsForwardAndTheVisitIsSaved()
	{
		Visit("Overworld", "HighwayAirplane", "Airplane");
		var plane = (HighwayAirplane)Object.FindObjectsOfType(typeof(HighwayAirplane))[0];
		Wait(2);
		// Within two seconds the plane's root passes 0.4 beyond its start z.
		Assert.True(plane.root.localPosition.z > plane.startZ + 0.4f, "plane at " + plane.root.localPosition);
		// Shannon rides along only as a companion; Conway shows without his limp.
		Assert.Null(GameObject.Find("Shannon"));
		Assert.True(GameObject.Find("ConwayBody").activeInHierarchy);
		Assert.Null(GameObject.Find("ConwayBodyLimp"));
		DriveBack("Leave", "Overworld", "Airplane");
		Assert.Contains("name=\"overworld-visited-airplane\" value=\"true\"", SaveFileText());
	}

	[Fact]
	public void HardTimesWreckLetsTheDogOutWhenConwayComesNearAndTheVisitIsSaved()
	{
		Visit("Overworld", "HardTimesWreck", "Wreck", "Airplane");
		var dog = GameObject.Find("Dog").GetComponent<Actor>();
		// The dog stays suppressed until the player walks to it, then offers only Talk.
		Assert.True(dog.suppress);
		Assert.Equal("(walked to Dog)", Commands.Run("click Dog"));
		Assert.False(dog.suppress);
		Assert.Equal("Talk", Commands.VisibleActions());
		DriveBack("Leave", "Overworld", "Wreck");
		Assert.Contains("name=\"visited-hard-times-wreck\" value=\"true\"", SaveFileText());
	}

	[Fact]
	public void MeteorFallsAfterTheCueAndTheTruckDrivesAwayOnlyThen()
	{
		Visit("OverworldActTwo", "MeteorSighting", "Meteor", "Museum");
		// Heard records the events in the order they fire, so the four meteor events can be
		// checked as a sequence.
		var heard = Heard("pre-begin-meteor-event", "begin-meteor-event", "enter-meteor", "meteor-crashed");
		// The truck is suppressed until the meteor has crashed.
		Assert.True(GameObject.Find("Truck").GetComponent<Actor>().suppress);
		// Up to 30 seconds are allowed for all four events.
		WaitFor(() => heard.Count == 4, 30);
		Assert.Equal(new[] { "pre-begin-meteor-event", "begin-meteor-event", "enter-meteor", "meteor-crashed" }, heard);
		// While Shannon's conversation shows, the screen-wide DialogOverlay covers the ground that a click would walk to.
		Assert.True(Marker.main.unlocked);
		Assert.Equal("(no ground to walk on beside 'Truck')", Commands.Run("click Truck"));
		EndConversation();
		DriveBack("Drive away", "OverworldActTwo", "Meteor");
		Assert.Contains("name=\"meteor-saw-impact\" value=\"true\"", SaveFileText());
	}

	[Fact]
	public void MeteorCraterWalksConwayToTheEdgeAndTheVisitIsSaved()
	{
		Visit("OverworldActTwo", "MeteorCrater", "Crater", "Museum", "Meteor");
		Wait(2);
		// The walk ends within 0.5 of the initial-position object.
		Assert.True(Flat(GameObject.Find("Conway").transform.position, GameObject.Find("ConwayInitialPosition").transform.position) < 0.5f);
		DriveBack("Leave", "OverworldActTwo", "Crater");
		Assert.Contains("name=\"overworld-saw-crater\" value=\"true\"", SaveFileText());
	}

	[Fact]
	public void PhilMortonsVanTalkSetsTheHoundsSniffingAndTheVisitIsSaved()
	{
		Visit("Underworld", "PhilMortonsVan", "PhilMortonsVan");
		Assert.Equal("(walked to Phil)", Commands.Run("click Phil"));
		// The listener is added before Talk is clicked; the sniff comes within five seconds and
		// loads a clip onto the hounds' audio.
		var heard = Heard("hound-sniff");
		Commands.Run("click Talk");
		WaitFor(() => heard.Count > 0, 5);
		Assert.NotNull(GameObject.Find("Hounds").GetComponent<AudioSource>().clip);
		EndConversation();
		DriveBack("Leave", "Underworld", null);
		Assert.Contains("name=\"underworld-saw-phil-mortons-van\" value=\"true\"", SaveFileText());
		// Leaving the stop records it as the underworld location.
		Assert.Equal("PhilMortonsVan", Var("underworld-location"));
	}

	[Fact]
	public void DriveInTheaterGoesOnWhileTheStayVariableHoldsElseBackToTheMap()
	{
		EngineHost.LoadScene("OverworldActThree");
		// After the breakdown, so that the tree stops the truck no more.
		GameStateManager.main.SetGameVar("breakdown-happened", "true");
		TravelTo("DriveinTheater", "Theater", "Distillery", "GasStation", "Storage");
		var heard = Heard("start-conversation");
		// The theater's first conversation starts between 43 and 45 seconds after arrival.
		Wait(43);
		Assert.Empty(heard);
		Wait(2);
		Assert.Single(heard);
		Assert.Equal("Theater", Var("overworld-location"));

		WaitFor(() => Commands.VisibleOptions().Contains("Stay."), 15);
		// Choosing Stay plays on to a second conversation within five seconds; choosing Leave then
		// returns to the map.
		Commands.Run("click Stay.");
		EndConversation();
		Wait(5);
		Assert.Equal(2, heard.Count);
		WaitFor(() => Commands.VisibleOptions().Contains("Leave."), 15);
		Commands.Run("click Leave.");
		EndConversation();
		WaitFor(() => EngineHost.loadedLevel == "OverworldActThree", 10);
		EngineHost.RunFrames(3);
		// The truck is back on the theater, and the save keeps the first stay as true and the
		// second as false.
		Assert.True(Flat(OverworldTruck.main.transform.position, GameObject.Find("Theater").transform.position) < 0.01f, "truck at " + OverworldTruck.main.transform.position);
		Assert.Contains("name=\"overworld-theater-one-stay\" value=\"true\"", SaveFileText());
		Assert.Contains("name=\"overworld-theater-two-stay\" value=\"false\"", SaveFileText());
	}

	[Fact]
	public void BarricadeMarksTheUnderworldVisitedAndLoadsIt()
	{
		Level(GameStateManager.Act.ActThree);
		EngineHost.LoadScene("Barricade");
		// Within 30 seconds the barricade sets underworld-visited and loads the act-three
		// underworld.
		Wait(30);
		Assert.True(GameStateManager.main.CheckCondition("underworld-visited"));
		Assert.Equal("UnderworldActThree", EngineHost.loadedLevel);
	}
}
