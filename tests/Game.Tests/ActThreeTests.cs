using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The Act III scenes run through their own staging scripts.</summary>
public class ActThreeTests : GameTest
{
	/// <summary>Runs the travel through the title card and returns the level it ends in.</summary>
	static string Travelled()
	{
		for (int i = 0; i < 60 && (EngineHost.loadedLevel == "TitleScene" || i < 10); i++) Wait(1f);
		return EngineHost.loadedLevel;
	}

	[Fact]
	public void KitchenGoesFromWaitingThroughMemoryToOverviewWithItsDialogs()
	{
		Level(GameStateManager.Act.ActThree);
		var staging = ScenesActThree.LysettesKitchen();
		var heard = Heard("start-lysette-dialog", "start-overview-dialog");
		Wait(5.9f);
		Assert.Equal(LysettesKitchenStagingState.Waiting, staging.state);
		Wait(0.2f);
		Assert.Equal(LysettesKitchenStagingState.Memory, staging.state);
		Wait(16.5f);
		Assert.Empty(heard);
		Wait(0.3f);
		Assert.Equal(new[] { "start-lysette-dialog" }, heard);
		// The memory holds still until the conversation hands over to Truman.
		Wait(30f);
		Assert.Equal(LysettesKitchenStagingState.Memory, staging.state);
		Assert.True(Vector3.Angle(LysettesKitchenLysette.main.transform.forward, Vector3.right) < 1f);
		EventManager.TriggerEvent("switch-to-truman");
		Wait(17f);
		Assert.Equal(LysettesKitchenStagingState.Overview, staging.state);
		Assert.True(staging.overviewCamera.enabled);
		Assert.False(staging.mainCamera.enabled);
		Wait(20.1f);
		Assert.Equal(new[] { "start-lysette-dialog", "start-overview-dialog" }, heard);
	}

	/// <summary>Runs the game until a conversation offers the option (typed out), then clicks it.</summary>
	static void Answer(string option, float seconds = 60f)
	{
		WaitFor(() => Commands.VisibleOptions().Contains(option), seconds);
		Assert.Equal("(clicked " + option + ")", Commands.Run("click " + option));
	}

	[Fact]
	public void KitchenAnsweredTwiceStartsTheActAndLeadsToTheRoadMap()
	{
		EngineHost.LoadScene("LysettesKitchen");
		Answer("Thank you.");
		Answer("×", 5f);
		Assert.True(GameStateManager.main.CheckCondition("act-three-started"));
		Answer("So it is.");
		Answer("×", 5f);
		WaitFor(() => EngineHost.loadedLevel == "OverworldActThree", 10f);
		Assert.Equal("OverworldActThree", Var("current-scene-name"));
		Wait(1f);
		Assert.Equal("Travel", Commands.VisibleActions());
	}

	[Fact]
	public void DrivingFarOnTheRoadMapBreaksTheTruckDownAndLeadsToTheBreakdown()
	{
		EngineHost.LoadScene("OverworldActThree");
		Wait(3f);
		Assert.Equal("(walked toward Bureau; it offers nothing now)", Commands.Run("click Bureau"));
		Answer("×", 5f);
		Assert.True(GameStateManager.main.CheckCondition("breakdown-happened"));
		Assert.Equal("Breakdown", Travelled());
		Assert.Equal("breakdown", Var("overworld-location"));
		// The truck under the tree leaves for the road map, where it stands where it broke down.
		Play("wait 3", "click Truck", "click Leave");
		WaitFor(() => EngineHost.loadedLevel == "OverworldActThree", 10f);
		Wait(2f);
		Assert.True(GameStateManager.main.CheckCondition("breakdown-completed"));
		Assert.True(Vector3.Distance(OverworldTruck.main.transform.position, new Vector3(-1f, 0f, 4f)) < 0.1f);
	}

	/// <summary>The mountain as the host builds it: down from the broken bridge to the gate, which a knock opens,
	/// and on to Donald's ledge.</summary>
	static void HotmkToDonald()
	{
		EngineHost.LoadScene("Hotmk");
		Wait(3f);
		Assert.Equal("(walked to Gate)", Commands.Run("click Gate"));
		Play("click Knock");
		Answer("×", 10f);
		Wait(3f);
		Assert.Equal("(walked to Donald)", Commands.Run("click Donald"));
		// The way passed the climb's and Donald's music cues.
		Assert.True(AudioEventManager.main.GetClip("hotmk-climb").volume > 0f);
		Assert.True(AudioEventManager.main.GetClip("hotmk-donald").volume > 0f);
		Play("click Talk");
	}

	[Fact]
	public void HotmkPlayedByClicksOpensTheGateAndThePdpAtTheSummitLeadsToXanadu()
	{
		HotmkToDonald();
		Answer("We'll go up.", 10f);
		Answer("×", 5f);
		Wait(2f);
		Assert.True(GameStateManager.main.CheckCondition("hotmk-band-appeared"));
		// The band has walked in to the middle, where it plays, and the party looks at it.
		var band = GameObject.Find("Band").transform;
		Assert.True(Vector3.Distance(new Vector3(0f, -10f, 4f), band.position) < 0.1f, "the band plays in the middle");
		Assert.Same(band, GameObject.Find("Conway").GetComponent<CharacterPointOfInterest>().poi);
		// The ending's talk with Lula and Donald; after it Johnny's talk walks Junebug to his other side until it ends.
		Assert.Equal("(walked to Lula)", Commands.Run("click Lula"));
		Play("click Talk");
		Answer("×", 20f);
		Assert.True(GameStateManager.main.CheckCondition("hotmk-talked-to-donald-and-lula-after-xanadu"));
		Wait(2f);
		Assert.Equal("(walked to Johnny)", Commands.Run("click Johnny"));
		Play("wait 1", "click Talk");
		var junebug = GameObject.Find("Junebug").GetComponent<CharacterManager>();
		var stand = GameObject.Find("JohnnyEndingStand").transform.position;
		WaitFor(() => Vector3.Distance(stand, junebug.transform.position) < 0.7f, 6f);
		Assert.True(Vector3.Distance(stand, junebug.transform.position) < 0.7f, "Junebug stands by Johnny");
		Answer("×", 10f);
		Assert.Equal(GameObject.Find("Shannon").GetComponent<NavMeshAgent>(), junebug.follower.target);
		Wait(2f);
		Assert.Equal("(walked to PDP)", Commands.Run("click PDP"));
		Play("click Use");
		Assert.Equal("Xanadu", Travelled());
		Assert.Equal("xanadu", Var("hotmk-entry-point"));
	}

	[Fact]
	public void HotmkDonaldsWayBackLeadsToTheDistillery()
	{
		HotmkToDonald();
		Answer("Take us back to the distillery.", 10f);
		Assert.Equal("Distillery", Travelled());
		Assert.Equal("donald", Var("hotmk-entry-point"));
	}

	[Fact]
	public void HotmkEnteredAtDonaldsLedgeAfterTheWayBackWalksOnToThePdp()
	{
		// The distillery's first visit is saved: the truck's tour and the graveyard are done.
		Level(GameStateManager.Act.ActThree);
		foreach (string done in new[] { "distillery-met-doolittle", "distillery-saw-carts", "distillery-completed-truck-sequence", "distillery-saw-grave-1", "distillery-completed-graveyard" })
			GameStateManager.main.SetGameVar(done, "true");
		GameStateManager.main.Save();
		HotmkToDonald();
		Answer("Take us back to the distillery.", 10f);
		Assert.Equal("Distillery", Travelled());
		// The pew goes back up, the church door leads out to Ezra, and after his talk the party walks to the
		// mausoleum, whose look leads back to the mountain, where the party stands at Donald's ledge.
		Play("wait 3");
		Assert.Equal("(walked to Pew)", Commands.Run("click Pew"));
		Play("click Sit");
		Answer("×");
		Play("wait 2");
		Assert.True(Marker.main.unlocked, "the party walks at the top");
		Play("click Leave");
		Answer("×", 15f);
		Assert.True(GameStateManager.main.CheckCondition("distillery-completed-second-graveyard-conversation"));
		Play("wait 3");
		Assert.Equal("(walked to Mausoleum)", Commands.Run("click Mausoleum"));
		Play("click Look");
		Answer("×");
		Answer("×", 15f);
		Assert.Equal("Hotmk", Travelled());
		Assert.True(Vector3.Distance(new Vector3(10f, -30f, 5f), GameObject.FindWithTag("Player").transform.position) < 1f);
		Assert.Equal("(walked to PDP)", Commands.Run("click PDP"));
		Play("click Use");
		Assert.Equal("Xanadu", Travelled());
	}

	[Fact]
	public void BarSongSungByClicksThenHarrysDirectionsLeadByTheRadioToTheBarricade()
	{
		EngineHost.LoadScene("Bar");
		Wait(3f);
		Assert.Equal("(walked to Table)", Commands.Run("click Table"));
		Play("click Sit");
		Answer("×", 20f);
		WaitFor(() => Commands.VisibleOptions() != "", 20f);
		Assert.Equal("The river | The mountain | The road", Commands.VisibleOptions());
		// The band came in fully with the intro: Junebug dances, and the stage view sways.
		Assert.True(GameObject.Find("StageJunebug").GetComponent<Animation>()["JunebugDanceMove2"].weight > 0f);
		var sway = GameObject.Find("StagePivot").transform;
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(0f, sway.localEulerAngles.y)) > 0.1f);
		// The options are clicked while the camera holds the stage view; the ceiling rises over the song.
		Answer("The mountain");
		Assert.Equal("2", Var("lower-depths-song-verse-1"));
		Answer("The mine");
		Assert.Equal("2", Var("lower-depths-song-verse-2"));
		Assert.True(BarCeiling.main.time > 0f);
		// The second chorus's end offers the third verse, whose chorus sings the bridge and ends the song.
		Answer("The stars");
		Assert.Equal("1", Var("lower-depths-song-verse-3"));
		var lyrics = GameObject.Find("LyricsText(Clone)").GetComponent<TextRenderer>();
		WaitFor(() => lyrics.layers.Exists(l => l.guiText.text.Contains("road runs out")), 20f);
		Assert.True(lyrics.layers.Exists(l => l.guiText.text.Contains("road runs out")));
		// The song's end comes late in its last chorus, after the next clip is scheduled: it is still heard.
		WaitFor(() => GameStateManager.main.CheckCondition("lower-depths-heard-song"), 60f);
		Assert.True(GameStateManager.main.CheckCondition("lower-depths-heard-song"));
		Wait(6f);
		Assert.Equal(0f, BarCeiling.main.time);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(0f, sway.localEulerAngles.y)) < 0.01f, "the sway has stopped");

		// After the song Harry gives his directions: the radio's zero station, then a drive, to the Barricade.
		Assert.Equal("(walked to Harry)", Commands.Run("click Harry"));
		Play("click Talk");
		// The band comes over to the bar after its set.
		var johnny = GameObject.Find("Johnny").transform;
		WaitFor(() => Vector3.Distance(new Vector3(-1.5f, 0f, -0.5f), johnny.position) < 1f, 10f);
		Assert.True(Vector3.Distance(new Vector3(-1.5f, 0f, -0.5f), johnny.position) < 1f, "Johnny is at the bar");
		Answer("×", 10f);
		Assert.True(GameStateManager.main.CheckCondition("lower-depths-harry-gave-zero-directions"));
		Wait(2f);
		Assert.Equal("(walked to Door)", Commands.Run("click Door"));
		Play("click Leave");
		WaitFor(() => EngineHost.loadedLevel == "OverworldActThree", 15f);
		Wait(2f);
		Play("click SeekUp", "wait 1", "click TuneUp", "click TuneUp", "click TuneUp", "wait 1", "click SeekUp");
		Answer("×", 15f);
		Assert.True(GameStateManager.main.CheckCondition("overworld-heard-zero-station"));
		Wait(2f);
		Commands.Run("click GasStation");
		WaitFor(() => EngineHost.loadedLevel == "Barricade", 20f);
		Assert.Equal("Barricade", EngineHost.loadedLevel);
	}

	[Fact]
	public void HotmkPlacesTheLeaderAtTheEntryOpensTheGateAndTravelsToXanadu()
	{
		Level(GameStateManager.Act.ActThree);
		GameStateManager.main.SetGameVar("distillery-completed-graveyard", "true");
		GameStateManager.main.SetGameVar("hotmk-entry-point", "donald");
		GameStateManager.main.SetGameVar("hotmk-band-appeared", "true");
		var positioner = ScenesActThree.Hotmk();
		EngineHost.RunFrames(3);
		// The band has played on an earlier visit: it is gone.
		Assert.Null(GameObject.Find("BedquiltRamblers"));
		var shannon = positioner.shannonLeaderParty[0];
		Assert.Same(shannon, HotmkCamera.main.player);
		Assert.Equal("Player", shannon.tag);
		Assert.Equal("Untagged", positioner.shannonLeaderParty[1].tag);
		Assert.Equal(positioner.donald[0].position, shannon.transform.position);
		Assert.Equal(positioner.donald[1].position, positioner.shannonLeaderParty[1].transform.position);

		// The gate stays shut for a character standing in it until it is unlocked.
		var gates = GameObject.Find("Gates").GetComponent<HotmkGates>();
		shannon.SnapTo(gates.transform, false);
		Wait(15f);
		Assert.True(gates.doorLeft.localEulerAngles.z > 85f);
		EventManager.TriggerEvent("unlock-gate");
		Wait(12f);
		Assert.True(Mathf.DeltaAngle(0f, gates.doorLeft.localEulerAngles.z) < 5f);

		EventManager.TriggerEvent("use-pdp");
		Assert.Equal("xanadu", Var("hotmk-entry-point"));
		Assert.Equal("Xanadu", Travelled());
	}

	[Fact]
	public void BreakdownBikesMenuTurnsTheBikeCameraAndEachSideShowsItsDetail()
	{
		EngineHost.LoadScene("Breakdown");
		Wait(3f);
		Assert.Equal("Front, Back, Junebug's side, Johnny's side", Commands.VisibleActions());
		Play("click Junebug's side", "wait 15");
		Assert.Same(Breakdown.main.bikeCamera, Camera.main);
		Assert.Equal(90f, BreakdownBikeCameraOrigin.main.transform.eulerAngles.y, 1);
		Assert.Equal("Sidecar", Targets.FindActor("Sidecar").follow.name);
		Play("click Look");
		Answer("×", 10f);
		Play("wait 1", "click Front", "wait 15");
		Assert.Equal(180f, BreakdownBikeCameraOrigin.main.transform.eulerAngles.y, 1);
		Play("click Look");
		WaitFor(() => Commands.VisibleOptions() != "", 10f);
		Assert.Equal("Headlight", Actor.current.GetLabelText());
	}

	[Fact]
	public void BreakdownEachOfTheFourViewsTakesItsMenusClickAndItsDetailsLook()
	{
		EngineHost.LoadScene("Breakdown");
		Wait(3f);
		var can = GameObject.Find("Can").transform;
		Assert.Equal(Vector3.zero, can.localPosition);
		foreach (var view in new[] { new { side = "Front", yaw = 180f, detail = "Headlight" }, new { side = "Back", yaw = 0f, detail = "" },
			new { side = "Junebug's side", yaw = 90f, detail = "Sidecar" }, new { side = "Johnny's side", yaw = 270f, detail = "Sidecar" } })
		{
			Play("click " + view.side, "wait 30");
			Assert.True(Mathf.Abs(Mathf.DeltaAngle(view.yaw, BreakdownBikeCameraOrigin.main.transform.eulerAngles.y)) < 1f, view.side);
			if (view.side == "Front") Assert.Equal(new Vector3(1f, 0f, -0.5f), can.localPosition);
			if (view.detail == "") continue;
			Play("click Look");
			WaitFor(() => Commands.VisibleOptions() != "", 10f);
			Assert.Equal(view.detail, Actor.current.GetLabelText());
			Answer("×", 10f);
			Wait(2f);
		}
	}

	[Fact]
	public void BikeCameraTurnsToAQuarterAndShowsTheDetailsOfThatSide()
	{
		Level(GameStateManager.Act.ActThree);
		var breakdown = ScenesActThree.Breakdown();
		EngineHost.RunFrames(2);
		var origin = BreakdownBikeCameraOrigin.main;
		var front = GameObject.Find("FrontDetail").GetComponent<Actor>();
		var side = GameObject.Find("SideDetail").GetComponent<Actor>();
		Assert.True(front.suppress);
		Assert.True(side.suppress);

		origin.JunebugSide();
		Wait(15f);
		Assert.Equal(90f, origin.transform.eulerAngles.y, 1);
		Assert.True(front.suppress);
		Assert.False(side.suppress);
		Assert.Equal("Sidecar", side.follow.name);
		origin.QuarterTurn();
		Wait(15f);
		Assert.Equal(180f, origin.transform.eulerAngles.y, 1);
		Assert.False(front.suppress);
		Assert.True(side.suppress);

		var heard = Heard("camera-is-bike");
		breakdown.StartCoroutine(breakdown.FadeToBikeCamera());
		EngineHost.RunFrames(1);
		Assert.Same(breakdown.bikeCamera, Camera.main);
		Assert.Equal(1f, breakdown.bikeCamera.GetComponent<CameraFader>().alpha);
		Wait(1.1f);
		Assert.Equal(0f, breakdown.bikeCamera.GetComponent<CameraFader>().alpha);
		Assert.Equal(new[] { "camera-is-bike" }, heard);
	}

	/// <summary>The bar's song past its intro: the first verse's choices offered.</summary>
	static TextRendererButton[] FirstVerseChoices()
	{
		Level(GameStateManager.Act.ActThree);
		ScenesActThree.Bar();
		EngineHost.RunFrames(2);
		EventManager.TriggerEvent("end-stage-banter");
		Wait(7f);
		return Object.FindObjectsOfType(typeof(TextRendererButton)) as TextRendererButton[];
	}

	[Fact]
	public void TheSongSetsTheChosenVerseAndTheCeilingRisesAndFalls()
	{
		var buttons = FirstVerseChoices();
		Assert.Equal(3, buttons.Length);
		buttons[1].clickAction();
		Assert.Equal(2, GameStateManager.main.GetGameVar("lower-depths-song-verse-1").ToInteger());
		Wait(40f);
		Assert.Equal(1f, BarCeiling.main.time);

		EventManager.TriggerEvent("end-song");
		Wait(34f);
		Assert.False(GameStateManager.main.CheckCondition("lower-depths-heard-song"));
		Wait(1.1f);
		Assert.True(GameStateManager.main.CheckCondition("lower-depths-heard-song"));
		Wait(5f);
		Assert.Equal(0f, BarCeiling.main.time);
	}

	[Fact]
	public void DistilleryBottlesStepThroughTheStationsAndDegaussingFreesASkeleton()
	{
		Level(GameStateManager.Act.ActThree);
		var root = Scenes.Make("Distillery");
		var bottling = ScenesActThree.BottlingLine(root);
		var near = ScenesActThree.Skeleton("Skeleton", root, new Vector3(3f, 0f, 0f));
		var far = ScenesActThree.Skeleton("FarSkeleton", root, new Vector3(40f, 0f, 0f));
		Scenes.Make("Degausser", root).AddComponent<SkeletonDegausser>();
		var heard = Heard("rinse-0", "fill-0", "cap-0", "label-0");
		root.SetActive(true);
		EngineHost.RunFrames(2);

		// Degaussing near a skeleton lowers its magnetism, and after a moment it can be talked to.
		Assert.True(near.GetComponent<Actor>().suppress);
		EventManager.TriggerEvent("degauss");
		Assert.Equal(0f, near.magnetism);
		Assert.Equal(1f, far.magnetism);
		Wait(4f);
		Assert.False(near.GetComponent<Actor>().suppress);
		Assert.True(far.GetComponent<Actor>().suppress);

		// The line started when it came into view; the first bottle goes once round it.
		Assert.False(bottling.paused);
		var bottle = bottling.bottles[0];
		Assert.Equal(0f, bottle.fill);
		var stops = new List<string>();
		for (int i = 0; i < 120 && stops.Count < 6; i++)
		{
			Wait(1f);
			if (bottle.idling && (stops.Count == 0 || stops[stops.Count - 1] != bottle.stop.name)) stops.Add(bottle.stop.name);
		}
		Assert.Equal(new[] { "Rinser", "Filler", "Cooling", "Capper", "Labeler", "Return" }, stops);
		Assert.Subset(new HashSet<string>(heard), new HashSet<string> { "rinse-0", "fill-0", "cap-0", "label-0" });
		Assert.Equal(1f, bottle.fill);
		Assert.Equal(2f, bottle.visibility);
	}

	/// <summary>Runs the host's typed commands, one a line.</summary>
	static void Play(params string[] lines)
	{
		foreach (string line in lines) Commands.Run(line);
	}

	[Fact]
	public void DistilleryPlayedByClicksFromThePewDownToTheGraveyardAndTheMountain()
	{
		EngineHost.LoadScene("Distillery");
		var heard = Heard("pew-reached-bottom", "shuttle-passengers-dismounted", "end-truck-tour", "degauss", "pew-reached-top");
		Wait(3f);
		Assert.Equal("(walked to Pew)", Commands.Run("click Pew"));
		Play("click Sit", "wait 50");
		Assert.Equal("Player", GameObject.Find("Doolittle").tag);
		// Doolittle's welcome turns the view's focus to the mill, the still and, last, the power transformers.
		var focus = GameObject.Find("PowerTransformers").transform;
		Assert.Same(focus, DistilleryCameraRig.main.shuttleFocusTransform);
		Assert.True(Vector3.Distance(DistilleryCameraRig.main.shuttleFocus.position, focus.position) < 0.5f);
		Answer("×");
		Assert.Null(DistilleryCameraRig.main.shuttleFocusTransform);
		// At the personnel storage's door Doolittle asks for hardhats; the party goes in and comes out wearing them.
		Play("wait 2", "click PersonnelStorageDoor", "wait 10");
		Answer("×");
		Wait(10f);
		Assert.True(DistilleryHardhat.wearingThem);
		Assert.True(Marker.main.unlocked);
		// The mill's catwalk is walkable while the player stands at its stairs or on it, and not once he walks down.
		Play("click MillStairs", "wait 6");
		var catwalk = GameObject.Find("MillCatwalk");
		var doolittle = GameObject.Find("Doolittle").transform;
		Play("click MillCatwalk", "wait 5");
		Assert.True(catwalk.activeSelf);
		Assert.Equal(3f, doolittle.position.y, 1);
		Assert.Equal("(walked to Pew)", Commands.Run("click Pew"));
		Play("wait 2");
		Assert.False(catwalk.activeSelf);
		Assert.Equal(0f, doolittle.position.y, 1);
		Play("click Mount", "wait 15");
		Assert.True(DistilleryShuttle.main.drivable);
		Play("click Drive", "wait 25");
		Assert.Equal("Shipping", DistilleryShuttleWaypoint.GetClosestWaypoint().name);
		Assert.False(DistilleryShuttle.main.drivable);
		Assert.Equal("(walked to Truck)", Commands.Run("click Truck"));
		Play("click Tour");
		foreach (string option in new[] { "Start her up.", "Round the back.", "The tires?", "And the radio?", "Call them back.", "Round the front.", "That'll do.", "×" })
			Answer(option);
		Assert.True(GameStateManager.main.CheckCondition("distillery-completed-truck-sequence"));
		Play("wait 10", "click Degauss", "wait 5");
		Assert.Equal("(walked to Skeleton)", Commands.Run("click Skeleton"));
		Assert.Equal("Skeleton", Commands.VisibleActions().Replace("Mount, ", ""));
		// The quieted skeleton talks as a tape runs, which stops when it has done.
		Play("click Skeleton", "wait 4");
		var tape = GameObject.Find("Sound tape-running").GetComponent<AudioSource>();
		Assert.Equal(0.7f, tape.volume, 2);
		Answer("×");
		Wait(3f);
		Assert.Equal(0f, tape.volume);
		Assert.Equal("(walked to Pew)", Commands.Run("click Pew"));
		Play("click Sit", "wait 50");
		Answer("×");
		// Up from the tour, the distillery stays dark.
		Assert.Equal("100", Var("distillery-darkness"));
		Assert.Equal(new[] { "pew-reached-bottom", "shuttle-passengers-dismounted", "end-truck-tour", "degauss", "pew-reached-top" }, heard);
		Assert.Equal("Player", GameObject.Find("Shannon").tag);
		// In the church its bed plays, the outside haze shows and the church light is on.
		Assert.True(AudioEventManager.main.GetClip("ominous-church").volume > 0f);
		Assert.True(GameObject.Find("OutsideHaze").renderer.enabled && GameObject.Find("ChurchLight").GetComponent<Light>().enabled);

		Play("wait 2", "click Leave");
		Answer("×", 15f);
		Assert.Equal("Player", GameObject.Find("Ezra").tag);
		// Out of the church its bed has faded out, and the player in the graveyard is outside.
		Assert.Equal(0f, AudioEventManager.main.GetClip("ominous-church").volume);
		Assert.True((bool)typeof(DistilleryStaging).GetField("havePlayerOutside", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DistilleryStaging.main));
		Play("wait 5", "click Look");
		Answer("×");
		Answer("×", 15f);
		Assert.True(GameStateManager.main.CheckCondition("distillery-completed-graveyard"));
		Assert.Equal("Hotmk", Travelled());
	}

	[Fact]
	public void DistilleryShuttleIsMountedDrivenToAStopAndDismountedThere()
	{
		Level(GameStateManager.Act.ActThree);
		GameStateManager.main.SetGameVar("distillery-saw-carts", "true");
		ScenesActThree.Distillery();
		var heard = Heard("shuttle-passengers-mounted", "dismount-shuttle", "shuttle-passengers-dismounted");
		Wait(1f);
		var shuttle = DistilleryShuttle.main;
		EventManager.TriggerEvent("mount-shuttle");
		Wait(15f);
		Assert.Equal(new[] { "shuttle-passengers-mounted" }, heard);
		Assert.True(shuttle.drivable);
		Assert.Equal(3, shuttle.loadedPassengers);

		var still = GameObject.Find("Shipping");
		still.GetComponent<DistilleryWaypointAction>().OnActionReady();
		Wait(25f);
		Assert.True(Vector3.Distance(shuttle.transform.position, still.transform.position) < DistilleryWaypoint.proximity);
		Assert.Equal(new[] { "shuttle-passengers-mounted", "dismount-shuttle", "shuttle-passengers-dismounted" }, heard);
		Assert.False(shuttle.drivable);

		// Saving keeps the stop; the scene loaded again puts the shuttle and its riders back there.
		EventManager.TriggerEvent("pre-save");
		Assert.Equal("Shipping", Var("distillery-shuttle-waypoint"));
		GameStateManager.main.Save();
		EngineHost.LoadScene("Distillery");
		Wait(1f);
		still = GameObject.Find("Shipping");
		Assert.Equal(still.transform.position, DistilleryShuttle.main.transform.position);
		Assert.True(Vector3.Distance(GameObject.Find("Doolittle").transform.position, still.transform.position) < 5f);
	}

	[Fact]
	public void AStalledBoardingIsForcedAfterFifteenSecondsAndTheShuttleStillDrivesAndEmpties()
	{
		Level(GameStateManager.Act.ActThree);
		GameStateManager.main.SetGameVar("distillery-saw-carts", "true");
		ScenesActThree.Distillery();
		var heard = Heard("shuttle-passengers-mounted", "shuttle-passengers-dismounted");
		Wait(1f);
		var conway = GameObject.Find("Conway").GetComponent<CharacterManager>();
		EventManager.TriggerEvent("mount-shuttle");
		// Conway never gets to his seat.
		conway.enabled = false;
		Wait(14f);
		Assert.False(DistilleryShuttle.main.drivable);
		Wait(1.5f);
		Assert.Equal(new[] { "shuttle-passengers-mounted" }, heard);
		Assert.True(DistilleryShuttle.main.drivable);
		Assert.Equal(DistilleryShuttleState.Riding, conway.GetComponent<DistilleryShuttleRider>().state);

		EventManager.TriggerEvent("dismount-shuttle");
		Wait(5f);
		Assert.Equal(new[] { "shuttle-passengers-mounted", "shuttle-passengers-dismounted" }, heard);
	}

	[Fact]
	public void ThePewSwitchesThePlayerAtEachEnd()
	{
		EngineHost.LoadScene("Distillery");
		var heard = Heard("pew-passengers-seated", "pew-reached-bottom", "pew-reached-top", "pew-passengers-standing");
		Wait(1f);
		var pew = DistilleryPew.main;
		var shannon = GameObject.Find("Shannon");
		var doolittle = GameObject.Find("Doolittle");
		Assert.True(pew.atTop);
		Assert.Equal("Player", shannon.tag);

		EventManager.TriggerEvent("pew-collect-passengers");
		Wait(12f);
		Assert.Equal(new[] { "pew-passengers-seated" }, heard);
		// Seated at the top, the distillery's dialog takes them down and lets them stand there.
		Wait(32f);
		Assert.Contains("pew-reached-bottom", heard);
		Assert.True(shannon.transform.position.y < 1f);
		Assert.Equal("Player", doolittle.tag);
		Assert.Equal("Untagged", shannon.tag);
		Assert.Same(doolittle.GetComponent<NavMeshAgent>(), Marker.main.follower);

		Wait(5f);
		Assert.Equal("pew-passengers-standing", heard[heard.Count - 1]);
		pew.CollectPassengers();
		Wait(12f);
		pew.Dispatch();
		Wait(32f);
		Assert.Equal("pew-reached-top", heard[heard.Count - 1]);
		Assert.Equal("Player", shannon.tag);
		Assert.Equal("Untagged", doolittle.tag);
	}

	[Fact]
	public void AfterTheTruckTheEndOfTheTourLeadsToConwaysDrinkAtTheAltarAndTheBureau()
	{
		Level(GameStateManager.Act.ActThree);
		foreach (string done in new[] { "distillery-met-doolittle", "distillery-saw-carts", "distillery-saw-storage", "distillery-completed-truck-sequence" })
			GameStateManager.main.SetGameVar(done, "true");
		// The shuttle stands at the Shipping stop by the truck, turned back toward the altar.
		GameStateManager.main.SetGameVar("distillery-shuttle-waypoint", "Shipping");
		GameStateManager.main.SetGameVar("distillery-shuttle-yaw", "150");
		GameStateManager.main.Save();
		EngineHost.LoadScene("Distillery");
		Wait(2f);
		// Driven back to the stop by the altar, the shuttle parks at home, slowly; dismounting there after the truck,
		// Doolittle ends the tour and the lights go out; back at the altar the ending begins.
		Play("click Mount", "wait 15", "click Drive", "wait 2");
		var shuttle = DistilleryShuttle.main;
		Assert.Equal(4f, shuttle.maxSpeed);
		Assert.True(shuttle.ignoreClearance);
		var home = DistilleryReturnShuttleTriggerZone.main.homePosition;
		WaitFor(() => !shuttle.drivable, 40f);
		Assert.True(Vector3.Distance(shuttle.transform.position, home.position) < DistilleryWaypoint.proximity);
		Answer("×", 15f);
		Assert.True(GameStateManager.main.CheckCondition("distillery-tour-completed"));
		Assert.Equal("100", Var("distillery-darkness"));
		Wait(2f);
		// The hats go back: the return talk, the party in and out of the storage bareheaded, Doolittle left outside.
		Play("click PersonnelStorageDoor", "wait 10");
		Answer("×");
		Wait(10f);
		Assert.False(DistilleryHardhat.wearingThem);
		Assert.True(GameStateManager.main.CheckCondition("distillery-returned-hardhats"));
		Assert.True(Vector3.Distance(GameObject.Find("Doolittle").transform.position, GameObject.Find("StorageOutside").transform.position) < 1f);
		Assert.Equal("(walked toward Drink; it offers nothing now)", Commands.Run("click Drink"));
		Assert.True(DistilleryEnding.main.endingHasStarted);
		Play("wait 3", "click Look");
		Answer("×");
		// The cursor is led to the drink and takes it; Conway drinks, and his last words end the scene.
		Answer("×", 30f);
		Assert.True(GameStateManager.main.CheckCondition("distillery-conway-drank"));
		Assert.True(GameStateManager.main.CheckCondition("distillery-scene-completed"));
		Assert.Equal("BureauActThree", Travelled());
	}

	[Fact]
	public void TheTruckTourTakesThePartyRoundTheTruckWhileTheViewFollowsAndEndsOutOfTheCab()
	{
		Level(GameStateManager.Act.ActThree);
		// The shuttle stands at the Shipping stop by the truck.
		foreach (string done in new[] { "distillery-met-doolittle", "distillery-saw-carts", "distillery-saw-storage" })
			GameStateManager.main.SetGameVar(done, "true");
		GameStateManager.main.SetGameVar("distillery-shuttle-waypoint", "Shipping");
		GameStateManager.main.Save();
		EngineHost.LoadScene("Distillery");
		var heard = Heard("truck-tour-wiper-stroke", "enable-degauss");
		Wait(2f);
		var truck = DistilleryTruckTour.main;
		var doolittle = GameObject.Find("Doolittle");
		var conway = GameObject.Find("Conway");
		var view = CameraRig.main.controls["Truck"];
		// At each stop the view turns toward Conway's bearing from the truck (the pivot, twice the bearing's share
		// along the view's own heading, takes 15 degrees off its 45 a unit): from far off, looking at the truck.
		float last = 0f;
		System.Action<Transform> followed = stop => {
			WaitFor(() => Vector3.Distance(conway.transform.position, stop.position) < 0.3f, 20f);
			Wait(5f);
			Vector3 bearing = conway.transform.position - truck.transform.position;
			bearing.y = 0f;
			float toward = Vector3.Dot(Quaternion.Euler(0f, -45f, 0f) * Vector3.forward, bearing.normalized * 2f);
			float pivot = DistilleryCameraRig.main.pivot;
			Assert.True(Mathf.Abs(toward - pivot) < Mathf.Abs(toward - last), stop.name + " " + pivot + " " + last + " " + toward);
			Vector3 at = truck.transform.position + Quaternion.Euler(-20f, 45f - pivot * 15f, 0f) * Vector3.forward * 240f;
			Assert.True(Vector3.Distance(Camera.main.transform.position, at) < 0.5f, stop.name + " " + Camera.main.transform.position + " " + at);
			Assert.True(Vector3.Angle(Camera.main.transform.forward, truck.transform.position - Camera.main.transform.position) < 0.5f);
			Assert.Equal(view.fieldOfView, Camera.main.fieldOfView, 3);
			last = pivot;
		};
		Assert.Equal("(walked to Truck)", Commands.Run("click Truck"));
		Play("click Tour");
		// Doolittle climbs into the cab and starts her up before the party at the front.
		Answer("Start her up.");
		Assert.True(truck.tourActive);
		Assert.True(truck.shuttleInteractionActor.suppress);
		last = DistilleryCameraRig.main.pivot;
		Wait(20f);
		Assert.True(truck.doolittleInside);
		Assert.Equal(1.1f, truck.door.localPosition.y, 2);
		Assert.True(Vector3.Distance(doolittle.transform.position, truck.insideStand.position) < 0.5f);
		Assert.Equal(2f, truck.lightSource.intensity);
		Assert.Contains("truck-tour-wiper-stroke", heard);
		followed(truck.frontOfTruckPosition);

		Answer("Round the back.");
		followed(truck.backOfTruckPosition);
		float blinks = 0f;
		for (int i = 0; i < 20; i++) { Wait(0.1f); blinks = Mathf.Max(blinks, truck.hazards.renderer.material.GetFloat("_Albedo")); }
		Assert.Equal(1f, blinks);
		Assert.Equal("20", Var("distillery-darkness"));
		Answer("The tires?");
		followed(truck.tiresPosition);
		Answer("And the radio?");
		followed(truck.radioPosition);
		Assert.Equal(1f, truck.cab.renderer.material.GetFloat("_Emit"));
		Assert.Equal("40", Var("distillery-darkness"));
		Answer("Call them back.");
		Answer("Round the front.");
		followed(truck.frontOfTruckPosition);
		Assert.Equal(0f, truck.cab.renderer.material.GetFloat("_Emit"));
		// The view has closed in a sixth of the way from 3 toward 1.75 degrees for each of six stops so far.
		Assert.True(Camera.main.fieldOfView < 3f);
		// There Doolittle switches her off, and the lights going out leave the distillery dark.
		Assert.Equal(0f, truck.lightSource.intensity);
		Assert.Equal("100", Var("distillery-darkness"));

		// He climbs out of the cab, and the party steps away; the view goes back to the shuttle's.
		Answer("That'll do.");
		Answer("×", 15f);
		Wait(10f);
		Assert.False(truck.insideTruck);
		Assert.False(truck.doolittleInside);
		Assert.Equal(0f, truck.door.localPosition.y, 2);
		Assert.Equal(0f, truck.body.localPosition.y);
		Assert.Equal(0f, view.weight);
		Assert.True(Vector3.Distance(Camera.main.transform.position, view.transform.position) > 100f);
		Assert.Equal("100", Var("distillery-darkness"));
		foreach (string seen in new[] { "back", "headlights", "tires", "wipers" })
			Assert.True(GameStateManager.main.CheckCondition("distillery-truck-examined-" + seen));
		Assert.True(GameStateManager.main.CheckCondition("distillery-used-truck-radio+distillery-used-truck-radio-second-call"));
		Assert.True(GameStateManager.main.CheckCondition("distillery-completed-truck-sequence"));
		Assert.Equal("enable-degauss", heard[heard.Count - 1]);
		Assert.False(truck.shuttleInteractionActor.suppress);
	}

	[Fact]
	public void HotmkMusicCuesFadeInDuckTheEarlierOnesAndTheEndCueEndsThemAll()
	{
		Level(GameStateManager.Act.ActThree);
		var positioner = ScenesActThree.Hotmk();
		EngineHost.RunFrames(3);
		var conway = positioner.conwayLeaderParty[0];
		conway.SnapTo(GameObject.Find("MusicCueClimb").transform, false);
		Wait(10f);
		var climb = AudioEventManager.main.GetClip("hotmk-climb");
		Assert.Equal(1f, climb.volume);
		conway.SnapTo(GameObject.Find("MusicCueDonald").transform, false);
		Wait(10f);
		Assert.Equal(0.25f, climb.volume);
		Assert.Equal(1f, AudioEventManager.main.GetClip("hotmk-donald").volume);

		conway.SnapTo(GameObject.Find("MusicCueSummit").transform, false);
		Wait(10f);
		Assert.True(GameStateManager.main.CheckCondition("hotmk-played-music-cue"));
		var summit = AudioEventManager.main.GetClip("hotmk-summit");
		Assert.Equal(1f, summit.volume);
		Assert.Equal(0f, climb.volume);
		// Walking back through a cue after the end starts nothing.
		conway.SnapTo(GameObject.Find("MusicCueClimb").transform, false);
		Wait(10f);
		Assert.Equal(0f, climb.volume);
		Wait(70f);
		Assert.Equal(0f, summit.volume);
	}

	[Fact]
	public void TheBandPlaysAtTheUnlockedGateAndTheWarpTravelsToTheDistillery()
	{
		Level(GameStateManager.Act.ActThree);
		var positioner = ScenesActThree.Hotmk();
		var heard = Heard("band-start");
		EngineHost.RunFrames(3);
		var gate = GameObject.Find("Gates");
		positioner.conwayLeaderParty[0].SnapTo(gate.transform, false);
		Wait(2f);
		Assert.Empty(heard);
		EventManager.TriggerEvent("unlock-gate");
		Wait(10f);
		Assert.Equal(new[] { "band-start" }, heard);
		var band = gate.GetComponent<AudioSource>();
		Assert.True(band.isPlaying);
		Assert.True(band.volume > 0.9f);
		Assert.True(GameStateManager.main.CheckCondition("hotmk-band-appeared"));
		// At the music's end the party looks away from the band and it walks on out.
		var look = positioner.conwayLeaderParty[0].GetComponent<CharacterPointOfInterest>();
		Assert.Same(GameObject.Find("Band").transform, look.poi);
		Wait(215f);
		Assert.Null(look.poi);
		Assert.True(GameObject.Find("Band").transform.localPosition.x > 7f, "the band walks out");

		EventManager.TriggerEvent("warp-to-distillery");
		EngineHost.RunFrames(2);
		Assert.Equal("donald", Var("hotmk-entry-point"));
		Assert.True(Actor.suppressAll);
		Assert.Equal("Distillery", Travelled());
	}

	[Fact]
	public void TheSungVerseHighlightsItsWordsLetterByLetter()
	{
		FirstVerseChoices()[1].clickAction();
		var lyrics = GameObject.Find("LyricsText(Clone)").GetComponent<TextRenderer>();
		string sung = "", singing = "";
		for (int i = 0; i < 1000 && !singing.Contains("ou"); i++)
		{
			EngineHost.RunFrames(1);
			sung = lyrics.layers.Find(l => l.token == "`").guiText.text;
			singing = lyrics.layers.Find(l => l.token == "*").guiText.text;
		}
		Assert.Equal("up on the", sung.Trim());
		Assert.StartsWith("mou", singing.Trim());
	}

	[Fact]
	public void TheBikeGlareShowsFromTheFrontAndTheSpokesBlurWithTheirHandle()
	{
		Level(GameStateManager.Act.ActThree);
		var breakdown = ScenesActThree.Breakdown();
		EngineHost.RunFrames(2);
		var bike = GameObject.Find("Motorcycle").GetComponent<Motorcycle>();
		breakdown.SetBikeCamera();
		EngineHost.RunFrames(1);
		Assert.Equal(0f, bike.glare.renderer.material.GetFloat("_Albedo"));
		BreakdownBikeCameraOrigin.main.Front();
		Wait(25f);
		Assert.Equal(180f, BreakdownBikeCameraOrigin.main.transform.eulerAngles.y, 1);
		Assert.Equal(1f, bike.glare.renderer.material.GetFloat("_Albedo"));

		bike.spokeBlurHandle.localPosition += Vector3.up * 0.1f;
		EngineHost.RunFrames(1);
		Assert.False(bike.spokesSolid[0].renderer.enabled);
		Assert.True(bike.spokesTransparent[0].renderer.enabled);
		Assert.Equal(0.5f, bike.blur.renderer.material.GetFloat("_Alpha"), 3);
		bike.spokeBlurHandle.localPosition -= Vector3.up * 0.1f;
		EngineHost.RunFrames(1);
		Assert.True(bike.spokesSolid[0].renderer.enabled);
		Assert.False(bike.blur.renderer.enabled);

		// Back to the tree: the main camera shows behind its fader for the pause.
		var heard = Heard("camera-is-tree");
		breakdown.StartCoroutine(breakdown.FadeToMainCamera());
		EngineHost.RunFrames(1);
		Assert.Same(breakdown.mainCamera, Camera.main);
		Assert.Equal(1f, breakdown.mainCamera.GetComponent<CameraFader>().alpha);
		Wait(1.1f);
		Assert.Equal(0f, breakdown.mainCamera.GetComponent<CameraFader>().alpha);
		Assert.Equal(new[] { "camera-is-tree" }, heard);
	}

	[Fact]
	public void AnsweringLysetteLetsTheMemoryGoOnToTheOverviewAndTrumansDialog()
	{
		EngineHost.LoadScene("LysettesKitchen");
		var heard = Heard("switch-to-truman", "start-overview-dialog");
		var staging = GameObject.Find("_Staging").GetComponent<LysettesKitchenStaging>();
		Wait(30f);
		Assert.Equal("(clicked Thank you.)", Commands.Click("Thank you."));
		Wait(3f);
		Assert.Empty(heard);
		Assert.Equal("(clicked ×)", Commands.Click("×"));
		Wait(3f);
		Assert.Equal(new[] { "switch-to-truman" }, heard);
		Wait(40f);
		Assert.Equal(LysettesKitchenStagingState.Overview, staging.state);
		Assert.Equal(new[] { "switch-to-truman", "start-overview-dialog" }, heard);
		Assert.Equal("(clicked So it is.)", Commands.Click("So it is."));
	}
}
