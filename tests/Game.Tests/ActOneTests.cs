using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The act one levels and the demo scenes, through their own staging scripts.</summary>
public class ActOneTests : GameTest
{
	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectsOfType(typeof(T)).First();
	}

	static void Play(params string[] commands)
	{
		foreach (string command in commands) Commands.Run(command);
	}

	[Fact]
	public void GasStationLampBasementBreakerDieAndTheTruckByClicks()
	{
		EngineHost.LoadScene("GasStation");
		Wait(45);
		Assert.True(GasStation.main.isDusk);

		// Joseph hands over his lamp (a note on the station now); its button darkens and lights it; the camera trails
		// Conway, who steps on the grass.
		// His talk, the story of the way down, holds off the road's traffic until its end.
		var traffic = GameObject.Find("GasStationTraffic");
		// Near him Joseph's lamp brightens (it is out before, and goes to Conway in the talk).
		Play("click Joseph");
		Assert.InRange(GameObject.Find("JosephLamp").transform.Find("Lamp").renderer.material.GetFloat("_Albedo"), 0.1f, 1f);
		Play("click Talk", "wait 8");
		Assert.False(traffic.activeSelf);
		Play("click " + DialogManager.DEFAULT_END_BUTTON_TEXT, "wait 1");
		Assert.True(traffic.activeSelf);
		Assert.True(GasStationConway.main.lampEnabled);
		Assert.Equal("step-grass", GasStationConway.main.audio.clip.name);
		Assert.InRange(Vector3.Distance(GasStationConway.main.transform.position + new Vector3(0, 10, -10), Camera.main.transform.position), 0f, 0.5f);
		Play("key Escape", "click Notes");
		Assert.Contains("The station", GUI.lastButtons);
		Assert.DoesNotContain("The basement", GUI.lastButtons);
		Play("key Escape", "wait 1", "click LampAction", "wait 1");
		Assert.False(GasStationConway.main.lampEnabled);
		Play("click LampAction", "wait 1");
		Assert.True(GasStationConway.main.lampEnabled);

		// Down the stairs, the breaker: night falls, the act has begun (a note on the basement), the basement's power
		// hums under its tag.
		Play("click Entrance", "click Go downstairs", "wait 8", "click Breaker box", "click Reset", "wait 5",
			"click " + DialogManager.DEFAULT_END_BUTTON_TEXT, "wait 2");
		Assert.True(GasStation.main.isNight);
		Assert.True(GameStateManager.main.CheckCondition("act-one-started"));
		Play("key Escape", "click Notes");
		Assert.Contains("The basement", GUI.lastButtons);
		Play("key Escape", "wait 1");
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.isPlaying && a.clip.name == "gas-station-basement-power");
		// The power's clip has lifted the station's power, and the basement's engine runs with it.
		Play("wait 2");
		Assert.Equal(1f, GasStation.main.power);
		Assert.True(GameObject.Find("GasStationEngine").GetComponent<Animation>()["GasStationEngineRun"].enabled);

		// The gamers miss a die; it lies at the foot of the stairs. Then up and away in the truck.
		Play("click Gamers", "click Talk", "wait 5", "click " + DialogManager.DEFAULT_END_BUTTON_TEXT, "wait 1", "click Die", "click Pick up", "wait 3");
		Assert.True(GameStateManager.main.CheckCondition("picked-up-d20"));
		// Picked up, the die stays hidden when the player walks away and back into its trigger with the lamp off.
		Play("click Breaker box", "wait 3", "click Die", "wait 3");
		Assert.False(GameObject.Find("ActorD20/Die").renderer.enabled);
		Play("click Stairs", "click Go upstairs", "wait 8", "click Truck", "click Leave", "wait 5");
		Assert.Equal("Overworld", EngineHost.loadedLevel);
		Assert.True(GameStateManager.main.CheckCondition("left-gas-station"));
	}

	[Fact]
	public void TheRoadMapDrivesToElkhornValleyWhosePathLeadsToTheMinePortal()
	{
		EngineHost.LoadScene("Overworld");
		// Across the road the bait shop's cashier, asked about the game, turns the radio on; by the tanks the
		// flashback's birds fade in, and out again once it ends.
		Play("wait 2", "click BaitShop", "click Go in", "wait 8", "click Who's playing tonight?", "wait 5", "click ...", "wait 5", "click ...");
		Assert.True(GameStateManager.main.CheckCondition("asked-bait-shop-cashier-about-basketball"));
		Play("wait 10");
		System.Func<float> birdVolume = () => Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().First(a => a.clip != null && a.clip.name == "bait-shop-flashback-bird").volume;
		float birds = birdVolume();
		Assert.InRange(birds, 0.05f, 0.1f);
		Play("click ...", "wait 8");
		Assert.True(birdVolume() < birds / 4, "the birds fade out");
		Play("click " + DialogManager.DEFAULT_END_BUTTON_TEXT, "wait 2");
		Play("click ElkhornValley", "click Travel", "wait 10");
		Assert.Equal("ElkhornValleyIntro", EngineHost.loadedLevel);
		// The path's conversation ends in its travel option, which leads on to the portal through its title card.
		Play("click Mine", "click Walk up", "wait 5");
		Assert.Equal("ElkhornValleyIntro", EngineHost.loadedLevel);
		Play("click (travel)", "wait 10");
		Assert.Equal("ElkhornMinePortal", EngineHost.loadedLevel);
	}

	[Fact]
	public void MarquezFarmStairsTvSetUpAndTunedWithShannonEndTheActByClicks()
	{
		// Shannon joined at the mine's portal: the save holds her as a companion when the truck reaches the farm.
		EngineHost.LoadScene("MarquezFarm");
		GameStateManager.main.SetGameVar("shannon-companion", "true", true);
		GameStateManager.main.Save();
		EngineHost.LoadScene("MarquezFarm");

		// (Shannon first lets go of Conway, then he goes on in.)
		Play("wait 5", "click Stairs", "click Go upstairs", "wait 15");
		Assert.InRange(Vector3.Distance(GameObject.Find("UpstairsLanding").transform.position, MarquezFarmConway.main.transform.position), 0f, 0.51f);
		Play("click Go downstairs", "wait 10", "click Window", "click Set up the TV", "wait 25");
		Assert.True(GameStateManager.main.CheckCondition("marquez-farm-setuptv"));
		Assert.False(MarquezFarmConway.main.carryTv);

		// Shannon tunes it: her dial catches the cave and loses it, both showing while it slips back to the barn; her
		// conversation's ending event takes the signal to the cave and the act ends.
		Play("click Tune the TV", "wait 6.5");
		Assert.Equal(MarquezFarmSignalState.Tune, MarquezFarmSignal.main.state);
		Assert.Equal(0f, MarquezFarmSignal.main.timeTarget);
		Assert.NotNull(GameObject.Find("MarquezFarmSignal/Cave"));
		Play("wait 8.5");
		Assert.Equal(MarquezFarmSignalState.Barn, MarquezFarmSignal.main.state);
		Assert.True(GameStateManager.main.CheckCondition("marquez-farm-tunetv"));
		Play("click " + DialogManager.DEFAULT_END_BUTTON_TEXT, "wait 15");
		Assert.Equal(MarquezFarmSignalState.Cave, MarquezFarmSignal.main.state);
		Play("wait 45");
		Assert.Contains("act-one-finished\" value=\"true", SaveFileText());
		Assert.Equal("EndScene", EngineHost.loadedLevel);
	}

	[Fact]
	public void MarquezFarmRailAndStairsScrubTheSceneClip()
	{
		Level();
		GameStateManager.main.SetGameVar("shannon-companion", "true");
		ScenesActOne.MarquezFarm();
		Wait(1);

		// A quarter of the way down the hill path the clip heads for a quarter of the rail's span, 0.1 to 0.5.
		Marker.main.Warp(new Vector3(0, 0, -8));
		Wait(30);
		Assert.InRange(MarquezFarm.main.time, 0.19f, 0.2f);

		// Up the stairs: the climb carries the clip to the stairs' end time, Conway to the landing and Shannon after him.
		Marker.main.Warp(GameObject.Find("StairsBottom").transform.position);
		GameObject.Find("ActorStairsUp").GetComponent<Actor>().Trigger("Go upstairs");
		Wait(15);
		// (Shannon's climb has him step half a unit aside from the stair top.)
		Assert.InRange(Vector3.Distance(GameObject.Find("UpstairsLanding").transform.position, MarquezFarmConway.main.transform.position), 0f, 0.51f);
		Assert.InRange(MarquezFarm.main.time, 0.3f, 0.76f);
		Wait(30);
		Assert.InRange(MarquezFarm.main.time, 0.75f, 0.76f);
		Assert.InRange(Vector3.Distance(GameObject.Find("ShannonUpstairsStand").transform.position, GameObject.Find("ShannonCompanion").transform.position), 0f, 0.6f);
		Assert.False(Actor.suppressAll);
	}

	[Fact]
	public void ElkhornMinePortalMeetingLightsAndCollapseByClicks()
	{
		EngineHost.LoadScene("ElkhornMinePortal");
		var portal = Find<ElkhornMinePortal>();
		var end = DialogManager.DEFAULT_END_BUTTON_TEXT;

		// Shannon ends her call as Conway comes up: the camera cuts from her shot to the encounter's view.
		Play("wait 8", "click " + end, "wait 12");
		Assert.Equal(GameObject.Find("Encounter").transform.position, Camera.main.transform.position);

		// Talking makes them a party; she goes to the arch and the view follows Conway again.
		Play("click Talk", "wait 5", "click " + end, "wait 6");
		Assert.True(GameStateManager.main.CheckCondition("met-shannon+shannon-companion"));
		Assert.Equal(GameObject.Find("Follow").transform.position, Camera.main.transform.position);

		// The loudspeaker: the lights go out, the portal falls in and the way leads on into the mine.
		Play("click Loudspeaker", "click Call", "wait 8");
		// Conway's call comes on over the PA's dead air.
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.isPlaying && a.loop && a.clip.name == "pa-dead-air");
		Play("click " + end, "wait 2");
		Assert.Equal(0f, portal.portalLights.lightMultiplier);
		Assert.True(portal.rubble.gameObject.activeSelf);
		Play("wait 18");
		Assert.Equal("TitleScene", EngineHost.loadedLevel);
		Assert.Equal("ElkhornMine", GlobalPersistentState.Get().sceneNameToLoad);
	}

	[Fact]
	public void ElkhornMineTramTurntableDarkAndConwaysEndingByClicks()
	{
		EngineHost.LoadScene("ElkhornMine");
		var end = DialogManager.DEFAULT_END_BUTTON_TEXT;
		var tram = Find<ElkhornMineTram>();

		// The opening powers the tram and marks the collapse as past; a click on the floor by the turntable rides there.
		Play("wait 3", "click " + end, "wait 8", "click SectionTURNTABLE", "wait 6");
		Assert.True(GameStateManager.main.CheckCondition("elkhorn-mine-collapse-happened"));
		Assert.Equal("turntable", Var("elkhorn-mine-section"));
		Assert.InRange(tram.position.magnitude, 0f, 0.5f);

		// The turntable's conversation picks the right tunnel: the table turns the tram to rail EF.
		Play("click Turn", "wait 6", "click The right tunnel", "wait 3", "click " + end, "wait 12");
		Assert.Equal(1f, tram.pivot);

		// Lamp off, down the tunnel: the sparks bring the ghosts; at the far end the section is f.
		var ghost = GameObject.Find("ElkhornMineGhosts").transform.Find("GhostClusterFollowers/GhostObserver/Body").gameObject;
		Play("click TramLightAction", "wait 2", "click SectionF");
		WaitFor(() => ghost.activeSelf, 6);
		Assert.True(ghost.activeSelf);
		Assert.False(Find<ElkhornMineTramLight>().lightEnabled);
		Play("wait 6");
		Assert.Equal("f", Var("elkhorn-mine-section"));

		// Lamp on, the light ahead: going on alone runs Conway's ending, whose exit leads to the valley.
		Play("click TramLightAction", "wait 2", "click Go alone", "wait 6", "click " + end, "wait 10");
		Assert.Contains("elkhorn-mine-section\" value=\"f", SaveFileText());
		Play("click Leave", "wait 5");
		Assert.Equal("ElkhornValleyOutro", EngineHost.loadedLevel);
	}

	[Fact]
	public void ElkhornMinesSidePassageIsShannonsEndingWhoseRemainsLeadBackToTheRoad()
	{
		// Saved at the end of the left tunnel after the collapse: the tram is put back there with Shannon aboard.
		EngineHost.LoadScene("ElkhornMine");
		GameStateManager.main.SetGameVar("elkhorn-mine-collapse-happened", "true", true);
		GameStateManager.main.SetGameVar("elkhorn-mine-section", "d", true);
		GameStateManager.main.Save();
		EngineHost.LoadScene("ElkhornMine");

		Play("wait 2", "click Look together", "wait 6", "click " + DialogManager.DEFAULT_END_BUTTON_TEXT, "wait 15");
		Assert.True(GameStateManager.main.CheckCondition("elkhorn-mine-shannon-end+!elkhorn-mine-conway-end"));
		Assert.Equal("ElkhornMineRemains", EngineHost.loadedLevel);
		Play("click Way out", "click Leave", "wait 5");
		Assert.Equal("Overworld", EngineHost.loadedLevel);
		Assert.Equal("ElkhornValley", Var("overworld-location"));
	}

	[Fact]
	public void ElkhornMineSavedAtTheLeftTunnelsEndContinuesThere()
	{
		// Each section's box holds its own stretch of rail, so at D the section noted is d.
		EngineHost.LoadScene("ElkhornMine");
		var end = DialogManager.DEFAULT_END_BUTTON_TEXT;
		Play("wait 3", "click " + end, "wait 8", "click SectionTURNTABLE", "wait 6", "click Turn", "wait 6", "click The left tunnel",
			"wait 3", "click " + end, "wait 12", "click SectionD", "wait 8");
		Vector3 atD = ElkhornMineTram.main.position;
		Assert.Equal("d", Var("elkhorn-mine-section"));
		Play("key Escape", "click Save and Quit", "wait 7", "click Continue Act I", "wait 10");
		Assert.Equal("ElkhornMine", EngineHost.loadedLevel);
		Assert.True(Vector3.Distance(atD, ElkhornMineTram.main.position) < 0.1f);
	}

	[Fact]
	public void ElkhornMineGhostsShowInTheDarkNearTheTram()
	{
		Level();
		GameStateManager.main.SetGameVar("elkhorn-mine-collapse-happened", "true");
		ScenesActOne.ElkhornMine();
		EngineHost.RunFrames(2);
		var ghosts = GameObject.Find("ElkhornMineGhosts").transform;
		var near = ghosts.Find("GhostClusterFollowers/GhostObserver/Body").gameObject;
		var walker = ghosts.Find("GhostClusterFollowers/GhostWalker/Body").gameObject;
		var far = ghosts.Find("GhostClusterTunnel/GhostObserver/Body").gameObject;

		// While the lamp burns a spark summons nobody.
		EventManager.TriggerEvent("elkhorn-mine-spark");
		Assert.False(near.activeSelf);

		// The lamp switched off and faded out: the next spark brings the ghosts near the tram, facing it, not the far ones.
		var lamp = Find<ElkhornMineTramLightAction>();
		lamp.OnCursorUp();
		Wait(2);
		Assert.True(ElkhornMineGhostManager.main.darkness);
		EventManager.TriggerEvent("elkhorn-mine-spark");
		Assert.True(near.activeSelf);
		Assert.True(walker.activeSelf);
		Assert.False(far.activeSelf);
		Vector3 toTram = ElkhornMineTram.main.position - near.transform.parent.position;
		toTram.y = 0;
		Assert.True(Vector3.Angle(near.transform.parent.forward, toTram) < 1f);

		// The lamp back on sends them away at once.
		lamp.OnCursorUp();
		Assert.False(near.activeSelf);
		Assert.False(walker.activeSelf);
	}

	static string Heading()
	{
		return Targets.TextOf(GameObject.Find("HeadingText").GetComponent<TextRenderer>()).Trim();
	}

	[Fact]
	public void DemoGalleryTitleCardExhibitsAndEnd()
	{
		EngineHost.LoadScene("DemoInitialScene");
		Wait(3);
		Assert.Equal("LIMITS\n&\nDEMONSTRATIONS", Heading());
		Wait(7);
		Assert.Equal("DemoRoomA", EngineHost.loadedLevel);

		// The exhibit in front of the visitor offers itself, the one behind does not.
		Wait(1);
		Assert.False(GameObject.Find("ActorCyoa").GetComponent<Actor>().suppress);
		Assert.True(GameObject.Find("ActorNetart").GetComponent<Actor>().suppress);

		// The CYOA story darkens the room; its end lightens it again and ends the demo.
		Commands.Click("Read");
		Wait(10);
		Assert.InRange(DemoFader.opacity, 0.15f, 0.25f);
		Assert.True(GameObject.Find("Fader").renderer.enabled);
		// The story's sections in turn, each choice once it is typed out; in the cave its loop has faded in and the
		// hike's out.
		foreach (string choice in new[] { "Leave work early.", "Stop at the trailhead.", "Go into the cave.", "Go back out." })
		{
			WaitFor(() => Commands.VisibleOptions().Contains(choice), 15);
			Commands.Click(choice);
			if (choice != "Go into the cave.") continue;
			Wait(5);
			var loops = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.clip != null).ToDictionary(a => a.clip.name, a => a.volume);
			Assert.Equal(0.2f, loops["caveSound"], 2);
			Assert.Equal(0f, loops["hikingSound"], 2);
		}
		WaitFor(() => Commands.VisibleOptions().Contains(DialogManager.DEFAULT_END_BUTTON_TEXT), 15);
		Commands.Click(DialogManager.DEFAULT_END_BUTTON_TEXT);
		Wait(5);
		Assert.Equal(0f, DemoFader.opacity);
		Assert.False(GameObject.Find("Fader").renderer.enabled);
		Wait(9);
		Assert.False(EngineHost.quitRequested);
		Wait(2);
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void TrailerTitleCardsShowInTurnThenLeaveTheScreenBlank()
	{
		EngineHost.LoadScene("IGFTrailerTitles");
		Wait(4);
		Assert.Equal("A\nGAME\nIN\nFIVE\nACTS", Heading());
		Wait(3);
		Assert.Equal("BY\nEXAMPLE\nSTUDIO", Heading());
		Wait(3);
		Assert.Contains("2012", Heading());
		Wait(2);
		Assert.Equal("", Heading());
	}

	[Fact]
	public void IndiecadeVideoDarkensTheStationWalksByAndEndsOnBlack()
	{
		EngineHost.LoadScene("IndiecadeVideo");
		WaitFor(() => Object.FindObjectsOfType(typeof(IndiecadeVideo)).Length > 0, 60);
		var video = Find<IndiecadeVideo>();
		Assert.False(Actor.suppressAll);

		// A second in, the actors go and Conway's lamp is put out; the passer-by sets off on cue.
		Wait(2);
		Assert.True(Actor.suppressAll);
		Assert.False(GasStationConway.main.lampEnabled);
		Wait(4);
		Assert.Equal(video.characterWalkTo.position, video.character.GetComponent<NavMeshAgent>().destination);

		// Halfway the camera is halfway through its zoom and dolly; at the end the screen goes black.
		Wait(4);
		Assert.InRange(Camera.main.fieldOfView, 29.5f, 30.5f);
		Assert.False(video.black.renderer.enabled);
		Wait(11);
		Assert.Equal(20f, Camera.main.fieldOfView);
		Assert.Equal(new Vector3(0, 0, 5), Camera.main.transform.localPosition);
		Assert.True(video.black.renderer.enabled);
	}

	[Fact]
	public void MineEntranceDemoEndsOnItsCardsThenQuits()
	{
		EngineHost.LoadScene("MineEntrance");
		Wait(1);
		Assert.True(Actor.suppressAll);
		Wait(5);
		Assert.False(Actor.suppressAll);

		// Shannon's last question; going in starts the walk, the cart and the music.
		Commands.Click("Talk");
		Wait(3);
		Commands.Click("Go in");
		Wait(1);
		Commands.Click(DialogManager.DEFAULT_END_BUTTON_TEXT);
		Wait(4);
		var target = GameObject.Find("EntranceTarget").transform.position;
		Assert.Equal(target, GameObject.Find("Shannon").GetComponent<NavMeshAgent>().destination);
		Assert.Equal(target, GameObject.Find("Conway").GetComponent<NavMeshAgent>().destination);

		Wait(94);
		Assert.Equal("IGFDemoEndingScene", EngineHost.loadedLevel);
		Wait(1);
		Assert.Equal("THIS IS THE\nEND OF\nTHE DEMO", Heading());
		Wait(6);
		Assert.Equal("THANK YOU\nFOR PLAYING", Heading());
		Wait(17);
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void ElkhornMineOpeningPowersTheTramThenShannonBoards()
	{
		// A fresh visit starts at A with the tram dead and input off; Shannon's first line powers it.
		EngineHost.LoadScene("ElkhornMine");
		Wait(3);
		var trigger = Find<ElkhornMineTramTrigger>();
		Assert.True(GameStateManager.main.CheckCondition("elkhorn-mine-rail-ab"));
		Assert.True(trigger.disableInput);
		Assert.True(Find<ElkhornMineTramSounds>().enabled);
		Assert.True(Find<ElkhornMineTramLight>().lightEnabled);

		// The conversation's end sends her aboard, and then the track takes clicks.
		Commands.Click(DialogManager.DEFAULT_END_BUTTON_TEXT);
		Wait(8);
		Assert.True(Find<ElkhornMineShannon>().onTram);
		Assert.False(trigger.disableInput);
		Assert.False(Actor.suppressAll);
	}
}
