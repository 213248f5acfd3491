using UnityEngine;
using Xunit;

/// <summary>Bureau, Storage, Museum and MuseumParking, the flight map, ForestKitchen: each level
/// as the host builds it (host/ScenesActTwo.cs, host/ScenesRoad.cs), played by the host's clicks; a few rules
/// below the level driven by the events its conversations and clips fire.</summary>
public class ActTwoTests : GameTest
{
	static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	void Load(string level)
	{
		EngineHost.LoadScene(level);
		EngineHost.RunFrames(2);
	}

	/// <summary>Types the host's commands, as a player would; returns what the last one printed.</summary>
	static string Play(params string[] commands)
	{
		string result = "";
		foreach (string command in commands) result = Commands.Run(command);
		return result;
	}

	/// <summary>Ends the shown conversation by its end button.</summary>
	static readonly string[] End = { "click ×", "wait 1" };

	[Fact]
	public void BureauElevatorTakesThePartyToTheChosenFloor()
	{
		Load("Bureau");
		var heard = Heard("elevator-arrive-3", "elevator-select");
		EventManager.TriggerEvent("activate-elevator");
		EventManager.TriggerEvent("elevator-call-up");
		WaitFor(() => BureauElevator.main.floors[0].isDoorOpen, 5);
		EventManager.TriggerEvent("elevator-board");
		WaitFor(() => heard.Contains("elevator-select"), 5);
		Assert.Contains("elevator-select", heard);
		// The floor conversation's choice.
		EventManager.TriggerEvent("elevator-select-three,elevator-select-commit");
		WaitFor(() => heard.Contains("elevator-arrive-3"), 30);
		Assert.Contains("elevator-arrive-3", heard);
		Assert.Equal(3 * ScenesActTwo.BureauFloorHeight, BureauElevator.main.elevation, 2);
		Assert.Equal(3 * ScenesActTwo.BureauFloorHeight, Find("BureauElevatorCab").transform.position.y, 2);
		Assert.Equal(3 * ScenesActTwo.BureauFloorHeight, Find("Conway").transform.position.y, 2);
		Assert.Equal(3 * ScenesActTwo.BureauFloorHeight, Find("Shannon").transform.position.y, 2);
	}

	[Fact]
	public void BureauRunaroundIsPlayedByTalkingToTheClerksAfterRick()
	{
		Load("Bureau");
		Play("wait 8", "click Bell", "click Ring", "wait 12", "click Receptionist", "click Talk", "wait 6", "click Thank you.", "wait 1", "click ×", "wait 1");
		// Her Thank you. sends her back in: she can't be talked to again.
		Assert.True(Find("ReceptionistTalk").GetComponent<Actor>().suppress);
		Play("click Elevator", "click CallUp", "wait 4", "click Ride", "wait 12", "click One", "wait 30", "click ×", "wait 1");
		// On the offices' floor, Rick stops the party on its way to the clerks.
		Assert.Equal("(walked toward Rebecca; it offers nothing now)", Play("click Rebecca"));
		var recordPlayer = Find("RecordPlayerActor").GetComponent<Actor>();
		Assert.False(recordPlayer.suppress);
		Play("click ×", "wait 2");
		Assert.True(GameStateManager.main.CheckCondition("bureau-intercepted-by-rick"));
		// Rick's conversation ends as the pipe organ starts: the hermit crabs come out, the record player waits.
		Assert.Equal("true", Var("bureau-hermit-crabs"));
		Assert.True(Find("BureauCrabs").transform.Find("Crabs").gameObject.activeSelf);
		Assert.True(recordPlayer.suppress);
		Assert.False(PauseMenu.main.canSave);
		Assert.Equal("(walked toward Ed; it offers nothing now)", Play("click Ed"));
		// The seated clerks turn to Conway as he lingers by them, and back to their desks once he has gone.
		Play("click BureauSittingWorkers", "wait 25");
		foreach (string clerk in new[] { "Rebecca", "Ed", "Ellen", "Lula" })
		{
			Assert.Equal("(walked to " + clerk + ")", Play("click " + clerk));
			Play("click Talk", "wait 5", "click ×", "wait 1");
		}
		foreach (var seated in Find("BureauSittingWorkers").GetComponent<BureauWorkerTrigger>().workers)
			Assert.InRange(Vector3.Angle(seated.transform.forward, Vector3.forward), 0f, 1f);
		// Saving comes back after Lula's conversation, and the organ stops.
		Assert.True(PauseMenu.main.canSave);
		Assert.False(recordPlayer.suppress);
	}

	[Fact]
	public void BureauStuckResetIconResetsTheElevatorAndThePartysPlaces()
	{
		Load("Bureau");
		var icon = Find("EmergencyIcon").transform;
		var conway = Find("Conway").transform;
		Assert.Equal(-1f, icon.localPosition.y);
		// Conway stands still at the elevator for longer than the timeout.
		conway.position = new Vector3(0, 0, 1);
		Wait(10.5f);
		Assert.Equal(0.1f, icon.localPosition.y);
		var heard = Heard("elevator-reset");
		icon.gameObject.SendMessage("OnCursorUp", SendMessageOptions.RequireReceiver);
		EngineHost.RunFrames(2);
		Assert.Single(heard);
		Assert.Equal(new Vector3(0, 0, -5), conway.position);
		Assert.Equal(-1f, icon.localPosition.y);
	}

	[Fact]
	public void BureauReceptionistAndMusicianTakeTheirPlaces()
	{
		Load("Bureau");
		var receptionist = Find("ReceptionistTalk").GetComponent<Actor>();
		Assert.True(receptionist.suppress);
		// The bell's Ring action: she sets off 5.5 s later and can be talked to at the desk.
		EventManager.TriggerEvent("reception-ring-bell");
		Wait(5.4f);
		Assert.True(receptionist.suppress);
		WaitFor(() => !receptionist.suppress, 10);
		Assert.False(receptionist.suppress);
		Assert.True(Vector3.Distance(Find("ReceptionDesk").transform.position, Find("BureauReceptionist").transform.position) < 0.6f);
		EventManager.TriggerEvent("musician-enter");
		WaitFor(() => BureauMusician.main.isPerforming, 10);
		Assert.True(BureauMusician.main.isPerforming);
		EventManager.TriggerEvent("musician-exit");
		Assert.False(BureauMusician.main.isPerforming);
	}

	[Fact]
	public void BureauRecordPlayerSkipsAtTheTopFloorUntilReset()
	{
		Load("Bureau");
		EventManager.TriggerEvent("elevator-arrive-5");
		Assert.Equal("true", Var("bureau-record-is-skipping"));
		EventManager.TriggerEvent("reset-record-player");
		Wait(1.1f);
		Assert.Equal("false", Var("bureau-record-is-skipping"));
	}

	[Fact]
	public void BureauLightsFadeDownAndUpFromTheConsole()
	{
		Load("Bureau");
		var console = Find("_Console").GetComponent<DeveloperConsole>();
		var light = Find("BureauLighting").GetComponent<Light>();
		console.Execute("ToggleLights");
		Wait(1);
		Assert.InRange(BureauLighting.main.blend, 0.4f, 0.6f);
		Assert.InRange(light.intensity, 0.4f, 0.6f);
		Wait(1.2f);
		Assert.Equal(1f, BureauLighting.main.blend);
		Assert.False(light.enabled);
		console.Execute("ToggleLights");
		Wait(2.2f);
		Assert.Equal(0f, BureauLighting.main.blend);
		Assert.True(light.enabled);
		Assert.Equal(1f, light.intensity);
	}

	[Fact]
	public void StorageJanitorsTalkEndsInTheCollapseThenTheUnderworldAndItsMuseumExit()
	{
		Load("Storage");
		Play("wait 3", "click Janitor", "click Talk", "wait 5");
		// As he talks, a first light switches off.
		var lights = Find("StorageLighting").GetComponentsInChildren<Light>();
		Assert.False(lights[0].enabled);
		Assert.True(lights[1].enabled);
		Play("click ×", "wait 1");
		// Conway collapses: the lights go, saving is off, and the collapse conversation waits 12 s.
		Assert.False(PauseMenu.main.canSave);
		Assert.All(Find("StorageLighting").GetComponentsInChildren<Light>(), l => Assert.False(l.enabled));
		Play("wait 10");
		Assert.Equal("", Commands.VisibleOptions());
		Play("wait 3", "click ×", "wait 5");
		Assert.Equal("Underworld", EngineHost.loadedLevel);
		Assert.Contains("name=\"current-scene-name\" value=\"Underworld\"", SaveFileText());
		Assert.Contains("name=\"storage-conway-collapsed\" value=\"true\"", SaveFileText());
		Play("wait 3", "click Museum", "click Travel");
		WaitFor(() => EngineHost.loadedLevel == "MuseumParking", 20);
		Assert.Equal("Museum", Var("underworld-location"));
	}

	[Fact]
	public void StorageAfterTheCollapseOffersNoJanitorAndItsWayOutLeadsDownToTheUnderworld()
	{
		Load("Storage");
		Play("wait 3", "click Janitor", "click Talk", "wait 5", "click ×", "wait 14", "click ×", "wait 5", "wait 3", "click Storage", "click Travel");
		WaitFor(() => EngineHost.loadedLevel == "Storage", 15);
		Assert.Equal("(walked toward Janitor; it offers nothing now)", Play("wait 3", "click Janitor"));
		Assert.Equal("(walked to Exit)", Play("click Exit"));
		Play("click Leave");
		WaitFor(() => EngineHost.loadedLevel == "Underworld", 10);
		Assert.Equal("Underworld", EngineHost.loadedLevel);
		Assert.Equal("Storage", Var("underworld-location"));
	}

	[Fact]
	public void BureauAfterTheCollapseTheReceptionistChecksThePartyOutToTheRoadMap()
	{
		Load("Storage");
		Play("wait 3", "click Janitor", "click Talk", "wait 5", "click ×", "wait 14", "click ×", "wait 8", "click Bureau", "click Travel");
		WaitFor(() => EngineHost.loadedLevel == "Bureau", 15);
		// She waits at the desk: her Talk is the check-out, whose end cuts saving and leads to the road map 3 s later.
		Play("wait 3", "click Receptionist", "click Talk", "wait 5", "click Check out.", "wait 1", "click ×", "wait 1");
		Assert.Equal("Bureau", EngineHost.loadedLevel);
		Assert.False(PauseMenu.main.canSave);
		WaitFor(() => EngineHost.loadedLevel != "Bureau", 5);
		Assert.Equal("OverworldActTwo", EngineHost.loadedLevel);
		Assert.Equal("true", Var("bureau-checked-out"));
	}

	[Fact]
	public void MuseumElevatorUpUmbrellaAndEzrasCallBringTheBirdThatFliesThePartyOff()
	{
		Load("Museum");
		Assert.Equal("lower", Var("museum-floor"));
		// By the houseboat its dwelling lights up and hides its dark; walked away, it fades back and the dark returns.
		var dark = Find("HouseboatDwelling").transform.Find("Dark").gameObject;
		Play("wait 2", "click Houseboat");
		Assert.False(dark.activeSelf);
		Assert.Equal("(walked to Elevator)", Play("wait 2", "click Elevator"));
		Play("wait 3");
		Assert.True(dark.activeSelf);
		Play("click Up");
		var action = Find("UmbrellaButton").GetComponent<MuseumUmbrellaAction>();
		Assert.False(action.enabled);
		// The ride ends when the party has stepped off at the top and the umbrella icon is back.
		WaitFor(() => action.enabled, 25);
		Assert.Equal("upper", Var("museum-floor"));
		Assert.True(Find("UpperDwellings").activeSelf);
		Play("click UmbrellaButton", "wait 1");
		Assert.Equal("true", Var("museum-umbrella-is-open"));
		Assert.True(Find("Conway").GetComponent<MuseumCharacterUmbrella>().umbrellaEnabled);
		var heard = Heard("julian-lightning");
		Assert.Equal("(walked to Ezra)", Play("click Ezra"));
		Play("click Talk", "wait 5", "click ×");
		// The circling bird stops circling: it leaves once out of view, before the pick-up's flight.
		WaitFor(() => Find("MuseumJulianCircling").transform.position.y > 900, 30);
		Assert.Equal("Museum", EngineHost.loadedLevel);
		Assert.True(Find("MuseumJulianCircling").transform.position.y > 900);
		WaitFor(() => EngineHost.loadedLevel == "JulianOverworld", 40);
		Assert.Equal("JulianOverworld", EngineHost.loadedLevel);
		Assert.Single(heard);
	}

	[Fact]
	public void MuseumSavedOnTheUpperFloorContinuesThereWithTheJumpMarkers()
	{
		Load("MuseumParking");
		Play("wait 1", "click Conway", "wait 4", "click Museum", "click Enter", "wait 10", "click Elevator", "click Up", "wait 25");
		Play("key Escape", "click Save and Quit", "click Quit");
		Assert.Contains("name=\"museum-floor\" value=\"upper\"", SaveFileText());
		Assert.Contains("name=\"current-scene-name\" value=\"Museum\"", SaveFileText());
		// A new start of the program in the saved scene (as Continue loads it) returns to the upper floor.
		EngineHost.Reset();
		GameSettings._main = null;
		Actor.suppressAll = false;
		Scenes.RegisterAll();
		Load("Museum");
		Play("wait 1");
		var upper = Find("UpperDwellings");
		Assert.True(upper.activeSelf);
		Assert.Equal(ScenesActTwo.MuseumUpperHeight, Find("Conway").transform.position.y, 1);
		Assert.Equal("(walked to Ezra)", Play("click Ezra"));
		// The console's jumps find their markers.
		Play("console JumpToLower");
		Assert.False(upper.activeSelf);
		Assert.True(Find("Conway").transform.position.y < 1);
	}

	[Fact]
	public void MuseumParkingWalkingUpToConwayHandsHimThePlayerWhoEntersTheMuseum()
	{
		Load("MuseumParking");
		Assert.True(MuseumParkingEzraSwitchZone.isEzra);
		var heard = Heard("switch-player");
		Play("wait 1", "click Conway", "wait 4");
		Assert.Single(heard);
		Assert.False(MuseumParkingEzraSwitchZone.isEzra);
		Assert.Equal("Player", Find("Conway").tag);
		Assert.Same(Find("Conway").GetComponent<NavMeshAgent>(), Marker.main.follower);
		Assert.True(Find("Ezra").GetComponent<MuseumParkingEzraPlay>().enabled);
		// And back: Conway walks into the zone at the other end of the lot.
		Play("click EzraSwitchZone", "wait 10");
		Assert.Equal(2, heard.Count);
		Assert.True(MuseumParkingEzraSwitchZone.isEzra);
		Assert.Equal("Player", Find("Ezra").tag);
		// Ezra walked back to the truck's zone hands Conway the player for good, though Conway still
		// stands in Ezra's zone.
		Play("click ConwaySwitchZone", "wait 10");
		Assert.Equal(3, heard.Count);
		Assert.Equal("Player", Find("Conway").tag);
		Assert.Equal("(walked to Museum)", Play("click Museum"));
		Play("click Enter");
		WaitFor(() => EngineHost.loadedLevel == "Museum", 15);
		Assert.Equal("Museum", EngineHost.loadedLevel);
	}

	[Fact]
	public void FlightMapClickOnTheForestFliesTheBirdThereAndLandsTheParty()
	{
		Load("JulianOverworld");
		Play("wait 2", "click The Forest", "wait 15");
		Assert.Equal("THE FOREST", JulianOverworldLabel.main.labelText.text);
		Assert.Equal("Land", Commands.VisibleActions());
		Play("click Land");
		WaitFor(() => EngineHost.loadedLevel == "Forest", 15);
		Assert.Equal("Forest", EngineHost.loadedLevel);
	}

	[Fact]
	public void ForestKitchenConversationsEndByClicksInTheHypnosisAndTheActsEnd()
	{
		Load("Forest");
		var heard = Heard("hypnotize");
		for (int i = 0; i < 3; i++)
		{
			WaitFor(() => Commands.VisibleOptions().Contains("×"), 40);
			Play("click ×");
		}
		Assert.Single(heard);
		// The doctor's conversation darkens the screen (dialog-darken-slow): the DialogFader's overlay shows.
		Assert.True(Find("DialogFader").renderer.enabled);
		Assert.InRange(DialogBox.overlayAlbedo, 0f, 0.99f);
		Assert.Equal("false", Var("act-two-finished"));
		// After the hypnosis the screen lightens again.
		WaitFor(() => DialogBox.overlayAlbedo == 1f, 5.5f);
		Assert.Equal("Forest", EngineHost.loadedLevel);
		Assert.Equal(1f, DialogBox.overlayAlbedo);
		Assert.False(Find("DialogFader").renderer.enabled);
		WaitFor(() => EngineHost.loadedLevel == "EndSceneActTwo", 40);
		Assert.Equal("EndSceneActTwo", EngineHost.loadedLevel);
		Assert.Contains("name=\"act-two-finished\" value=\"true\"", SaveFileText());
	}
}
