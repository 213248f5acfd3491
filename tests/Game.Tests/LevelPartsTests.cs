/*
 * Plays parts of built levels through the host's commands and checks game variables, shader
 * values, audio volumes and transforms. Choose waits for an option to be offered and clicks it;
 * Shown collects the text of the active TextRenderers. Several tests depend on the order of clicks
 * and waits, such as riding the pew before clicking "×", or gazing at Johnny before Junebug. The
 * Xanadu test runs whole days and compares each day's message and scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Parts of the game's scripts placed in the levels the host builds (the assistants game in
/// Xanadu, MIDI, the VR act's gaze and swigs, sounds, text, line art, trails, rain, an area trigger, an action's
/// camera control), played through the host's commands.</summary>
public class LevelPartsTests : GameTest
{
	/// <summary>Clicks the option once the conversation offers it.</summary>
	static void Choose(string option)
	{
		// VisibleOptions separates options with " | ", so the split compares whole options, not
		// substrings.
		WaitFor(() => Commands.VisibleOptions().Split(" | ").Contains(option), 30);
		Assert.Contains(option, Commands.VisibleOptions().Split(" | "));
		Commands.Run("click " + option);
	}

	static string Shown()
	{
		// Only active renderers count, so hidden text cannot satisfy a Contains check.
		return string.Join("\n", UnityEngine.Object.FindObjectsOfType(typeof(TextRenderer)).Cast<TextRenderer>().Where(r => r.gameObject.activeInHierarchy).Select(Targets.TextOf));
	}

	/// <summary>The day's end: its messages and scores, once the day's lines are shown.</summary>
	static string[] EndTheDay()
	{
		// Returns the day's first message, then the realism and romance scores.
		Choose("End the day.");
		WaitFor(() => Commands.VisibleOptions().Contains("Leave the computer."), 30);
		string message = Var("xanadu-resources-message-1");
		Assert.Contains(message, Shown());
		return new[] { message, Var("xanadu-resources-realism"), Var("xanadu-resources-romance") };
	}

	[Fact]
	public void TwoAssignmentsInXanaduGiveDifferentMessagesAndScoresTheNextDay()
	{
		EngineHost.LoadScene("Xanadu");
		Choose("Look at the resources.");
		Assert.Equal("resources", XanaduSimulation.main.activeScene.name);
		// Debugging is not offered before anyone is hired.
		Assert.DoesNotContain("Assign one to debugging.", Commands.VisibleOptions());
		Choose("Hire an assistant.");
		Choose("Back to the resources.");
		Assert.Equal("1", Var("xanadu-resources-assistants"));
		// Once one assistant has been hired, hiring is no longer offered.
		Assert.DoesNotContain("Hire an assistant.", Commands.VisibleOptions());
		Choose("Assign one to debugging.");
		var first = EndTheDay();
		Assert.Equal("pdp", XanaduSimulation.main.activeScene.name);

		Choose("Look at the resources.");
		Choose("Hire an assistant.");
		Choose("Back to the resources.");
		Choose("Assign one to transcription.");
		var second = EndTheDay();

		// Two days have passed.
		Assert.Equal("2", Var("xanadu-resources-time"));
		Assert.EndsWith(" found the bug in the cave's map.", first[0]);
		Assert.EndsWith(" typed up a miner's story.", second[0]);
		// The debugging day scores 6 realism and 0 romance. The transcription day brings them to 9
		// and 3.
		Assert.Equal(new[] { "6", "0" }, first.Skip(1));
		Assert.Equal(new[] { "9", "3" }, second.Skip(1));

		// The third hire is the weaver. Once the mold is deep enough the day's end shows the skeletons, which
		// the weaver follows out of sight; the next time, with the weaver gone, one of the other two.
		Choose("Look at the resources.");
		Choose("Hire an assistant.");
		Assert.Equal("weaver", Var("xanadu-resources-last-hire"));
		Choose("Back to the resources.");
		// The skeletons belong to the pdp scene's XanaduPdp; their active state shows whether they
		// are on screen.
		var skeletons = XanaduSimulation.main.scenes.First(s => s.name == "pdp").root.GetComponent<XanaduPdp>().skeletons.gameObject;
		bool atResources = true;
		// First the weaver leaves, leaving 2 assistants; in the second round another assistant
		// leaves, leaving 1.
		foreach (var (follower, left) in new[] { ("The weaver", "2"), ("An assistant", "1") })
		{
			// Ends days until the skeletons appear, failing if that takes six or more days.
			for (int day = 0; !skeletons.activeSelf; day++)
			{
				Assert.True(day < 6, "the mold brings the skeletons within six days");
				// The first pass starts on the resources screen after "Back to the resources.".
				// Every later day starts from the day's end.
				if (!atResources) Choose("Look at the resources.");
				atResources = false;
				Choose("End the day.");
				// Either the skeletons appear or the day ends normally; the loop condition decides
				// which.
				WaitFor(() => skeletons.activeSelf || Commands.VisibleOptions().Contains("Leave the computer."), 30);
			}
			WaitFor(() => !skeletons.activeSelf, 10);
			Assert.False(skeletons.activeSelf, "the skeletons leave with the follower");
			WaitFor(() => Commands.VisibleOptions().Contains("Leave the computer."), 30);
			Assert.Contains(follower + " follows the strangers out of sight.", Shown());
			Assert.Equal(left, Var("xanadu-resources-assistants"));
			Assert.Equal(left, Var("xanadu-resources-today-available-assistants"));
			// The weaver stays unavailable after both rounds.
			Assert.Equal("false", Var("xanadu-resources-weaver-available"));
		}

		Choose("Leave the computer.");
		// Leaving the computer switches to the hotmk scene and activates its root.
		Assert.Equal("hotmk", XanaduSimulation.main.activeScene.name);
		Assert.True(XanaduSimulation.main.activeScene.root.activeSelf);
	}

	[Fact]
	public void AMidiControlChangeInXanaduMovesItsShaderGlobalAndTheGhosting()
	{
		EngineHost.LoadScene("Xanadu");
		Wait(1);
		float ghosting = XanaduDisplay.main.ghosting;

		// The reply to the first midi command must mention Host MIDI.
		Assert.Contains("Host MIDI", Commands.Run("midi 1 64"));
		Commands.Run("midi 3 127");
		EngineHost.RunFrames(2);
		float early = Shader.GetGlobalFloat("_Midi3");
		Wait(1);

		// Two frames after controller 3 is set to 127, _Midi3 is only partway, so the global eases
		// toward the value. After 1 s it reaches 127/127 = 1.
		Assert.InRange(early, 0.01f, 0.9f);
		Assert.Equal(1f, Shader.GetGlobalFloat("_Midi3"), 2);
		Assert.Equal(64 / 127f, Shader.GetGlobalFloat("_Midi1"), 2);
		Assert.NotEqual(ghosting, XanaduDisplay.main.ghosting);
		// Controller 1 at 64 gives 64/127 ≈ 0.504 for both _Midi1 and the display's ghosting.
		Assert.Equal(64 / 127f, XanaduDisplay.main.ghosting, 2);
	}

	[Fact]
	public void XanadusOptionsStillTakeClicksOnceMidiSetsTheCameraDistance()
	{
		EngineHost.LoadScene("Xanadu");
		Wait(1);
		// Controller 0 is set to 0 and later to 127; options must still be clickable after each
		// change.
		Commands.Run("midi 0 0");
		Choose("Look at the resources.");
		Wait(1);
		Assert.Equal("resources", XanaduSimulation.main.activeScene.name);
		Commands.Run("midi 0 127");
		Wait(1);
		Choose("Hire an assistant.");
		Choose("Back to the resources.");
		Assert.Equal("1", Var("xanadu-resources-assistants"));
	}

	[Fact]
	public void InTheVrActGazingAtJohnnyThenJunebugPlaysEachOnesLinesOnceWithASwigAndEndsTheAct()
	{
		EngineHost.LoadScene("LowerDepthsRift");
		var heard = Heard("johnny-tunes-up", "junebug-starts-song", "end-act");
		Wait(1);
		var manager = LowerDepthsRiftDialogManager.main;
		var johnny = GameObject.Find("Johnny");
		var junebug = GameObject.Find("Junebug");
		Assert.Equal("Another round?", RiftDialogDisplay.main.textMesh.text);

		// Gazing at Junebug first shows nothing and fires nothing, because Johnny has to be first.
		Assert.Equal("(looked at Junebug)", Commands.Run("click Junebug"));
		Wait(1);
		Assert.Equal("", manager.textMesh.text);
		Assert.Empty(heard);

		Commands.Run("click Johnny");
		// Johnny's line appears at once with a swig. He looks at Junebug's head, and his guitar
		// stays away until his lines finish.
		Assert.StartsWith("<b>JOHNNY:</b>", manager.textMesh.text);
		Assert.True(johnny.GetComponent<Animation>()["swig"].enabled, "Johnny swigs");
		Assert.Equal(junebug.transform.Find("Head"), johnny.GetComponent<CharacterPointOfInterest>().poi);
		Assert.False(johnny.transform.Find("Guitar").gameObject.activeSelf);
		Wait(7);
		Assert.Equal(new[] { "johnny-tunes-up" }, heard);
		Assert.True(johnny.transform.Find("Guitar").gameObject.activeSelf, "the guitar comes out");
		// After 7 s Johnny has tuned up, his guitar is out, the text is cleared and it hangs at
		// (0,-0.5,3).
		Assert.True(Vector3.Distance(manager.textMesh.transform.position, new Vector3(0, -0.5f, 3)) < 0.1f, "the text hangs below the gaze");
		Assert.Equal("", manager.textMesh.text);

		Commands.Run("click Junebug");
		Assert.StartsWith("<b>JUNEBUG:</b>", manager.textMesh.text);
		Assert.Equal(johnny.transform.Find("Head"), junebug.GetComponent<CharacterPointOfInterest>().poi);
		Wait(8);
		Commands.Run("click Johnny");
		Wait(5);

		// After both characters and a second look at Johnny, the events have fired once each, in
		// order, and the manager's act is 1.
		Assert.Equal(new[] { "johnny-tunes-up", "junebug-starts-song", "end-act" }, heard);
		Assert.Equal(1, manager.currentAct);
		Assert.Equal("", manager.textMesh.text);
	}

	[Fact]
	public void XanadusTextIsTeletypedAndItsHumFadesInAndOutWithTheConversation()
	{
		EngineHost.LoadScene("Xanadu");
		Choose("Look at the resources.");
		var hum = AudioEventManager.main.GetClip("xanadu-hum");
		// During the conversation the hum plays at full volume.
		Assert.Equal(1f, hum.volume);
		Assert.Equal(64f, GUITextTeletype.main.guiText.material.GetFloat("_TeletypeNoiseHeight"));
		var flicker = UnityEngine.Object.FindObjectsOfType(typeof(GUITextFlicker)).Cast<GUITextFlicker>().First();
		Assert.InRange(flicker.guiText.material.GetColor("_Color").a, 0.75f, 1f);

		Choose("Leave the computer.");
		Wait(4);
		// After leaving, the hum is partway down at 4 s and silent by 9 s.
		Assert.InRange(hum.volume, 0.2f, 0.8f);
		Wait(5);
		Assert.Equal(0f, hum.volume);
	}

	[Fact]
	public void AtTheBarricadeTheTrucksEngineFadesOutByItsTagAndTheCaveAmbienceComesAndGoes()
	{
		EngineHost.LoadScene("Barricade");
		var engine = GameObject.Find("TruckEngine").GetComponent<LocalSound>();
		Wait(1);
		// The engine starts at 0.8 and is silent by 27 s. The cave ambience is above 0.5 at 12 s
		// and below it again at 27 s; by 30 s the next level has loaded.
		Assert.Equal(0.8f, engine.player.Volume);
		Wait(11);
		Assert.True(AudioEventManager.main.GetClip("cave-ambience").volume > 0.5f, "the cave comes in");
		Wait(15);
		Assert.Equal(0f, engine.player.Volume);
		Assert.True(AudioEventManager.main.GetClip("cave-ambience").volume < 0.5f, "the cave goes");
		Wait(3);
		Assert.Equal("UnderworldActThree", EngineHost.loadedLevel);
	}

	[Fact]
	public void TheDistillerySkeletonDrawsItsTrailWhileInViewAndTheGraphicsManagerSwitchesTrailsOff()
	{
		EngineHost.LoadScene("Distillery");
		Wait(2);
		var trail = GameObject.Find("Skeleton").GetComponent<MeshTrailManager>().meshTrails[0];
		// The trail starts out of view.
		Assert.False(trail.isVisible);
		// The pew takes the party down, where the camera sees the skeleton.
		Commands.Run("click Pew");
		Commands.Run("click Sit");
		Wait(50);
		Commands.Run("click ×");
		Wait(2);
		Assert.True(trail.isVisible);
		// _MeshTime equal to the current time means the trail was drawn this frame.
		Assert.Equal(Time.time, trail.renderer.material.GetFloat("_MeshTime"));
		Assert.True(trail.renderer.material.GetFloat("_TrailBoost") > 0.9f, "a still skeleton boosts its body instead");
		Assert.Equal(1f, trail.renderer.material.GetFloat("_SkeletonGauss"));
		Assert.Equal(1f, trail.transform.Find("Outline").renderer.material.GetFloat("_SkeletonGauss"));

		Commands.Run("console _Graphics.GraphicsManager.DisableMeshTrails");
		Wait(1);
		// With trails disabled, _MeshTime stops advancing and falls more than 0.5 s behind after 1
		// s. Trails are then switched back on.
		Assert.True(trail.renderer.material.GetFloat("_MeshTime") < Time.time - 0.5f, "no trail drawn");
		Commands.Run("console _Graphics.GraphicsManager.EnableMeshTrails");

		// The managers' ObsoleteManager drifts the _Obsolete colour.
		Color obsolete = Shader.GetGlobalColor("_Obsolete");
		Wait(1);
		Assert.Equal(1f, obsolete.a);
		// The colour keeps full alpha but changes within a second.
		Assert.NotEqual(obsolete, Shader.GetGlobalColor("_Obsolete"));
	}

	[Fact]
	public void TheMinesLineArtIsLitByTheTramLamp()
	{
		EngineHost.LoadScene("ElkhornMine");
		Wait(1);
		var lamp = GameObject.Find("ElkhornMineTramLight").GetComponent<Light>();
		var outline = GameObject.Find("TunnelOutline");
		// The tunnel is drawn as lines. Its material carries the tram lamp's intensity and world
		// position.
		Assert.Equal(MeshTopology.Lines, outline.GetComponent<MeshFilter>().mesh.GetTopology(0));
		Assert.Equal(lamp.intensity, outline.renderer.material.GetFloat("_LightIntensity"));
		Assert.Equal((Vector4)lamp.transform.position, outline.renderer.material.GetVector("_LightPosition"));
	}

	[Fact]
	public void OnActThreesRoadMapDrivingToTheTavernAndAwayFiresItsAreaEvents()
	{
		EngineHost.LoadScene("OverworldActThree");
		var heard = Heard("enter-tavern-area", "exit-tavern-area");
		Wait(2);
		Assert.Empty(heard);
		Commands.Run("click Tavern");
		// No Wait follows the clicks, so each area event has fired by the time its click returns.
		Assert.Equal(new[] { "enter-tavern-area" }, heard);
		Commands.Run("click Distillery");
		Assert.Equal(new[] { "enter-tavern-area", "exit-tavern-area" }, heard);
	}

	[Fact]
	public void ItRainsOutsideLysettesWindow()
	{
		EngineHost.LoadScene("LysettesKitchen");
		Wait(1);
		var rain = GameObject.Find("Rain").GetComponent<RainEmitter>();
		float y = rain.sheets[0].transform.localPosition.y;
		Wait(0.5f);

		// Six sheets of 80 vertices each, and the first sheet has moved vertically within 0.5 s.
		Assert.Equal(6, rain.sheets.Length);
		Assert.Equal(80, rain.sheets[0].GetComponent<MeshFilter>().mesh.vertexCount);
		Assert.NotEqual(y, rain.sheets[0].transform.localPosition.y);
	}

	/// <summary>The ride holds the camera on the Elevator control, which moves and looks at the platform,
	/// and hands it to the Top control at the top.</summary>
	[Fact]
	public void TheMuseumsElevatorRideCarriesTheCameraOnItsControlToTheTopUnderTheRainsHaze()
	{
		EngineHost.LoadScene("Museum");
		Wait(2);
		var control = CameraRig.main.controls["Elevator"];
		Assert.Equal(0f, control.weight);
		// The haze scrolls at 0.2 texture units per second: at 2 s the offset is 0.4.
		Assert.Equal(Time.time * 0.2f, GameObject.Find("RainHaze").renderer.material.mainTextureOffset.y, 4);

		Commands.Run("click Elevator");
		Commands.Run("click Up");
		var platform = MuseumElevator.main.platform;
		var camera = Camera.main.transform;
		// Partway up (above y=15), the Elevator control has full weight, the camera is within 0.5
		// of it and points within 3° of the platform.
		WaitFor(() => platform.position.y > 15, 20);
		Assert.Equal(1f, control.weight);
		Assert.True(Vector3.Distance(camera.position, control.transform.position) < 0.5f, "mid-ride the camera is at " + camera.position + ", its control at " + control.transform.position);
		Assert.True(Vector3.Angle(camera.forward, platform.position - camera.position) < 3, "the camera looks at the platform");
		// The ride ends when Elevator's weight returns to 0. A second later the floor is "upper"
		// and the camera rests on Top.
		WaitFor(() => control.weight == 0, 20);
		Wait(1);
		Assert.Equal("upper", Var("museum-floor"));
		var top = CameraRig.main.controls["Top"];
		Assert.Equal(1f, top.weight);
		Assert.True(Vector3.Distance(camera.position, top.transform.position) < 0.01f, "the camera ends on Top: " + camera.position);
	}

	[Fact]
	public void OnHotmkAClickOnTheOpenGateDropsTheMarkerPastIt()
	{
		EngineHost.LoadScene("Hotmk");
		Wait(3);
		// Before the knock, the hint shows on nothing.
		Assert.Equal("(nothing shows 'GateHint')", Commands.Run("click GateHint"));
		Commands.Run("click Gate");
		Commands.Run("click Knock");
		WaitFor(() => Commands.VisibleOptions().Contains("×"), 10);
		Commands.Run("click ×");
		Wait(3);

		Assert.Equal("(clicked GateHint)", Commands.Run("click GateHint"));
		var spot = GameObject.Find("GateHintSpot").transform.position;
		// After the knock, clicking the hint places the marker exactly at GateHintSpot, and Conway
		// ends within 1.5 of it.
		Assert.Equal(spot, Marker.main.transform.position);
		Wait(10);
		Assert.True(Vector3.Distance(GameObject.Find("Conway").transform.position, spot) < 1.5f, "Conway walks past the gate");
	}

	[Fact]
	public void TheDistillerysSurfaceSoundsGiveWayToTheUndergroundOnesDownThePew()
	{
		EngineHost.LoadScene("Distillery");
		var surface = GameObject.Find("SurfaceSounds");
		var underground = GameObject.Find("UndergroundSounds");
		Wait(2);
		// Surface sounds play at first; after the pew ride only the underground sounds play.
		Assert.True(surface.activeSelf);
		Assert.False(underground.activeSelf);

		Commands.Run("click Pew");
		Commands.Run("click Sit");
		Wait(50);
		Commands.Run("click ×");
		Wait(2);
		Assert.False(surface.activeSelf);
		Assert.True(underground.activeSelf);
	}

	[Fact]
	public void TheGestureTestScenesCharacterBlendsIdle2InThenIdle3AndExitsTheLayer()
	{
		EngineHost.LoadScene("GestureTest");
		var gestures = GameObject.Find("Gestures").GetComponent<CharacterGestures>();
		var idle1 = gestures.gesturesByName["Idle1"];
		// At 4 s Idle2 is easing in: the blend is between 0.1 and 0.5, and Idle1 has dropped below
		// 0.9.
		Wait(4);
		var blend = gestures.blends[0];
		Assert.Equal("Idle2", blend.dominantGesture.name);
		Assert.Equal(GestureBlendMode.Blend, blend.mode);
		Assert.InRange(blend.blend, 0.1f, 0.5f);
		Assert.True(idle1.blendWeight < 0.9f, "Idle1 gives way as Idle2 eases in: " + idle1.blendWeight);

		Wait(6);
		// By 10 s Idle3 dominates in manual blend mode. By 13 s the layer has exited, with no
		// dominant gesture and every gesture Inactive.
		Assert.Equal("Idle3", blend.dominantGesture.name);
		Assert.Equal(GestureBlendMode.BlendManual, blend.mode);
		Wait(3);
		Assert.Null(blend.dominantGesture);
		Assert.All(gestures.gestures, g => Assert.Equal(GestureState.Inactive, g.state));
	}
}
