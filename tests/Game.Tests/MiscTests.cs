/*
 * Exercises the act-three computer game simulation, its assistant economy, MIDI control input,
 * line-art and effect components and a run of developer test scenes on the GameTest host. Each
 * test builds or loads a scene, drives it with events, simulated input or elapsed game time
 * through Wait and RunFrames, then asserts on game variables, transforms, shader globals and
 * material properties. The helpers share one pattern: activate an object, or load a scene and run
 * two frames before looking anything up, so Start and the first Update have already run.
 * EventManager listeners are always added before the step that should fire them, and their counts
 * are read only after the waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The computer game inside the game, the assistants game, MIDI, the VR act, line art and
/// effects, developer test scenes.</summary>
public class MiscTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for every test, so the scenes are registered again before each
	/// one.
	/// </summary>
	public MiscTests()
	{
		ScenesXanadu.Register();
	}

	/// <summary>
	/// Returns the object rather than the component so a caller can chain a GetComponent, as the
	/// line-light setup does.
	/// </summary>
	static GameObject Activate(Component c)
	{
		c.gameObject.SetActive(true);
		return c.gameObject;
	}

	static Marker Marker()
	{
		// A null argument is passed as it stands; the pdp test needs this marker active in the
		// level before its event fires.
		var marker = ScenesActOne.Marker(null);
		Activate(marker);
		return marker;
	}

	static TextAsset Xml(string text)
	{
		// Wraps inline text in a TextAsset so literal XML can go where the scenes take assets.
		return new TextAsset(text);
	}

	/// <summary>The computer game's scene in act three, its opening a one-line conversation.</summary>
	static void XanaduScene(TextAsset researchResults = null)
	{
		// The act is set before the scene is built, and two frames then let its Start methods run
		// before any test reads the simulation.
		Level(GameStateManager.Act.ActThree);
		ScenesXanadu.Xanadu(researchResults, Xml("<conversation><scene name=\"intro\"><line>.</line></scene></conversation>"));
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void UsePdpTravelsToXanaduWhoseOpeningShowsThePdpAndTypesOnTheTypewriter()
	{
		Level(GameStateManager.Act.ActThree);
		Marker();
		Activate(Add<HotmkUsePdp>("_UsePdp"));
		EngineHost.RunFrames(1);

		// The event records the entry point at once, which is asserted on the next line; the
		// twelve-second wait then covers the scene change to Xanadu.
		EventManager.TriggerEvent("use-pdp");
		Assert.Equal("xanadu", Var("hotmk-entry-point"));
		Wait(12);

		Assert.Equal("Xanadu", EngineHost.loadedLevel);
		Assert.Equal("pdp", XanaduSimulation.main.activeScene.name);
		Assert.True(XanaduSimulation.main.activeScene.root.activeSelf);
		int keys = 0, returns = 0;
		// Listeners are added only after the load, so the counts cover the typing of the opening
		// alone.
		EventManager.AddEventListener("typewriter-on-key", () => keys++);
		EventManager.AddEventListener("typewriter-on-return", () => returns++);
		var carriage = GameObject.Find("Carriage").transform;
		Wait(2);
		// The carriage starts at or left of -0.95 on x, so any typed key pushes it past that mark
		// within two seconds.
		Assert.True(carriage.localPosition.x > -0.95f, "typed keys move the carriage: " + carriage.localPosition.x);
		Wait(15);
		Assert.True(keys > 10, "keys typed: " + keys);
		// The opening is a single line, so exactly one return is expected even though many keys
		// are typed.
		Assert.Equal(1, returns);
		Assert.True(GameObject.Find("Paper").renderer.material.mainTextureOffset.y < 0, "the line's return scrolls the paper");
	}

	[Fact]
	public void XanaduScenesLoadByNameAndTheDisplayClearsItsGhosting()
	{
		XanaduScene();
		var simulation = XanaduSimulation.main;
		foreach (var name in new[] { "title-xanadu", "title-road", "pdp", "rip", "resources", "road", "skeleton", "tunnel" })
		{
			simulation.Load(name);
			// Three frames let each load finish before its name is checked; the order matters only
			// because the last scene loaded, tunnel, is the one whose camera motion is checked
			// after the loop.
			EngineHost.RunFrames(3);
			Assert.Equal(name, simulation.activeScene.name);
		}
		Assert.True(simulation.simulationCamera.transform.localPosition.z < 0, "the tunnel moves the camera");

		// With the glitched flag set, loading a name that has no scene leaves no active scene
		// rather than keeping the previous one.
		simulation.glitched = true;
		simulation.Load("missing");
		Assert.Null(simulation.activeScene);

		var heard = new List<string>();
		EventManager.AddEventListener("enable-degauss-action", () => heard.Add("degauss"));
		// The closeup view clears the ghosting to zero for exactly one frame, puts the main camera
		// at (0, 0, 12) and sends the degauss event once; the second frame shows the ghosting back
		// above 0.5.
		XanaduStaging.main.CloseupView();
		EngineHost.RunFrames(1);
		Assert.Equal(0f, Shader.GetGlobalFloat("_XanaduGhosting"));
		Assert.Equal(new Vector3(0, 0, 12), Camera.main.transform.position);
		EngineHost.RunFrames(1);
		Assert.True(Shader.GetGlobalFloat("_XanaduGhosting") > 0.5f, "an immediate clear lasts one frame");
		Assert.Equal(new[] { "degauss" }, heard);
	}

	[Fact]
	public void StrongNoiseRaisesGlitchPeaksThatTheTitleFollows()
	{
		XanaduScene();
		XanaduSimulation.main.Load("title-xanadu");
		EngineHost.RunFrames(2);
		int peaks = 0;
		EventManager.AddEventListener("vector-glitch-peak", () => peaks++);
		var frames = GameObject.Find("Scene title-xanadu").GetComponent<XanaduTitleXanadu>().frames;
		// Visibility is captured before the noise so the parity check below does not depend on
		// where the title animation happened to be.
		bool secondShown = frames[1].gameObject.activeSelf;

		// A noise level of 0.9 is strong enough to raise at least one glitch peak within a single
		// frame.
		XanaduNoise.main.SetLevel(0.9f);
		EngineHost.RunFrames(1);

		Assert.True(peaks > 0);
		// Each peak toggles the second frame, so an odd count flips it: hidden before with 3 peaks
		// gives shown, while 2 peaks leave it hidden.
		Assert.Equal(secondShown ^ (peaks % 2 == 1), frames[1].gameObject.activeSelf);
		// The two title frames always show opposite states, one visible and one hidden.
		Assert.NotEqual(frames[0].gameObject.activeSelf, frames[1].gameObject.activeSelf);
	}

	[Fact]
	public void AssistantsAreHiredAssignedAndADayChangesTheScores()
	{
		// The one result carries realism 7 and romance -3 for the debugging category; its
		// $assistant placeholder is replaced by the hired assistant's name.
		XanaduScene(Xml("<results><result category=\"debugging\" realism=\"7\" romance=\"-3\">$assistant fixed the map.</result></results>"));

		// Two hire events on one day yield a single assistant, since a hire is taken only once per
		// day until the day advances and resets hired-today to false.
		EventManager.TriggerEvent("xanadu-new-hire");
		EventManager.TriggerEvent("xanadu-new-hire");
		Assert.Equal("1", Var("xanadu-resources-assistants"));
		Assert.Equal("6", Var("xanadu-resources-assistants-hireable"));
		// Assigning the single assistant to debugging leaves none available for the rest of that
		// day.
		EventManager.TriggerEvent("xanadu-assign-debugging-1");
		Assert.Equal("0", Var("xanadu-resources-today-available-assistants"));

		EventManager.TriggerEvent("xanadu-advance-day");
		Assert.Equal("pdp", XanaduSimulation.main.activeScene.name);
		Assert.Equal("1", Var("xanadu-resources-time"));
		Assert.Equal("1", Var("xanadu-resources-message-count"));
		string hire = Var("xanadu-resources-last-hire");
		// The stored hire name has its underscores turned to spaces and its first letter
		// uppercased before replacing the placeholder, so "a_b" gives "A b fixed the map."
		Assert.Equal(TextUtils.UppercaseFirst(hire.Replace("_", " ")) + " fixed the map.", Var("xanadu-resources-message-1"));
		Assert.Equal("7", Var("xanadu-resources-realism"));
		// Romance starts at zero and the result's -3 leaves it at 0, so the score does not go
		// below zero here.
		Assert.Equal("0", Var("xanadu-resources-romance"));
		int mold = int.Parse(Var("xanadu-resources-mold"));
		// The day adds between 8 and 11 mold.
		Assert.InRange(mold, 8, 11);
		Assert.Equal("false", Var("xanadu-resources-hired-today"));

		// The XML result is used once; the next debugging day falls back to the fixed message.
		EventManager.TriggerEvent("xanadu-assign-debugging-1");
		EventManager.TriggerEvent("xanadu-advance-day");
		Assert.EndsWith(" fixed bugs.", Var("xanadu-resources-message-1"));
		// Realism went from 7 to between 15 and 18, so the fallback debugging message adds 8 to 11
		// on top of the first day's 7.
		Assert.InRange(int.Parse(Var("xanadu-resources-realism")), 15, 18);

		// The skeletons event resets mold to zero whatever it held.
		EventManager.TriggerEvent("pdp-skeletons-appear");
		Assert.Equal("0", Var("xanadu-resources-mold"));
		EventManager.TriggerEvent("display-resources");
		Assert.Equal("resources", XanaduSimulation.main.activeScene.name);
	}

	[Fact]
	public void AMidiControlChangeDrivesItsSmoothedShaderGlobal()
	{
		// The host's listed device, whose port the scene opens.
		var device = Commands.midiDevice;
		Load("MidiControlTest");
		var control = MidiControl.main;
		var display = XanaduDisplay.main;
		var scaled = GameObject.Find("_MidiControlTest");

		// Controls 0, 1, 3 and 9 are sent at full value 127.
		device.Receive(0, 127);
		device.Receive(1, 127);
		device.Receive(3, 127);
		device.Receive(9, 127);
		EngineHost.RunFrames(2);
		// Sampled after only two frames, the smoothed global sits partway between 0 and 1; after
		// two more seconds it settles at 1.
		float early = Shader.GetGlobalFloat("_Midi3");
		Wait(2);

		Assert.InRange(early, 0.01f, 0.9f);
		Assert.InRange(Shader.GetGlobalFloat("_Midi3"), 0.99f, 1.01f);
		// Of the four controls sent, three are counted as active.
		Assert.Equal(3, control.ccActive.Count);
		// Full-value controls map to a ghosting of 1, an x scale of 5 on the scene object and a
		// camera position of (10, 0, 10).
		Assert.Equal(1f, display.ghosting, 2);
		Assert.Equal(5f, scaled.transform.localScale.x, 1);
		Assert.Equal(new Vector3(10, 0, 10), Camera.main.transform.localPosition, new Vector3Comparer());
	}

	[Fact]
	public void LineArtAndEffectsRunTheirFramesAndSetWhatTheyDrive()
	{
		// The static flag is cleared first so the trail in the loaded scene renders; the end of
		// the test shows the graphics manager sets and clears the same flag.
		MeshTrail.suppress = false;
		Load("MeshTrailTestSpin");
		var camera = Camera.main;
		camera.gameObject.AddComponent<PrimitiveManager>();

		var icons = new List<Transform>();
		// Every concrete type whose name starts with "Icon" and ends with "Lines" gets its own
		// object, spaced 0.1 apart on x, so that 26 such types are expected.
		foreach (var type in typeof(Line).Assembly.GetTypes())
		{
			if (type.IsAbstract || !type.Name.StartsWith("Icon") || !type.Name.EndsWith("Lines")) continue;
			var icon = Prefabs.Blank(type.Name, null);
			icon.AddComponent(type.Name);
			icon.transform.position = new Vector3(icons.Count * 0.1f, 0, 0);
			icon.SetActive(true);
			icons.Add(icon.transform);
		}
		var sparks = Prefabs.Blank("Sparks", null).AddComponent<LineParticleSystem>();
		sparks.particleCount = 5;
		sparks.baseVelocity = Vector3.up;
		Activate(sparks);
		// Five sparks emitted once with an upward base velocity must rise above 0.3 within the
		// frames run below.
		sparks.Emit();

		var lineData = Prefabs.Quad();
		// Four zeroed uvs match the quad's four vertices; the indices then redraw it as a closed
		// loop of four line segments, 0-1, 1-2, 2-3, 3-0.
		lineData.uv = new Vector2[4];
		lineData.SetIndices(new[] { 0, 1, 1, 2, 2, 3, 3, 0 }, MeshTopology.Lines, 0);
		var outline = Prefabs.Blank("Outline", null).AddComponent<LineFilter>();
		outline.lineData = lineData;
		var lit = outline.gameObject.AddComponent<LineLight>();
		var lamp = Add<Light>("Lamp");
		lamp.intensity = 0.6f;
		Activate(lamp);
		// The lamp with intensity 0.6 becomes the primary light, which the line light copies into
		// the outline material's _LightIntensity.
		Activate(Add<LineLightGlobal>("_LineLight")).GetComponent<LineLightGlobal>().primaryLight = lamp;
		Activate(outline);

		var trail = GameObject.Find("Trail").GetComponent<MeshTrail>();

		// The rain sheet is built as a prefab, so the emitter copies it for each of its sheets.
		var sheet = EngineHost.Prefab(() => {
			var go = Scenes.Make("RainSheet");
			go.AddComponent<MeshRenderer>();
			var rainSheet = go.AddComponent<RainSheet>();
			rainSheet.particleCount = 10;
			rainSheet.particleExtents = new Vector3(1, 2, 1);
			rainSheet.particleVector = Vector3.down * 0.2f;
			go.SetActive(true);
			return go;
		});
		var rain = Add<RainEmitter>("Rain");
		rain.rainSheet = sheet;
		rain.layers = 2;
		// Two layers produce six sheets, each with 20 vertices from its 10 particles, and the
		// sheets sit at different heights.
		Activate(rain);

		var source = Prefabs.Blank("GlowSource", null);
		source.renderer.material.SetFloat("_Glow", 0.7f);
		var driver = Prefabs.Blank("Driven", null).AddComponent<RendererDriver>();
		driver.propertyName = "_Glow";
		// The driver copies _Glow from the source, and the follower copies the driver's _Glow into
		// its own _Tint, so 0.7 travels through two steps.
		driver.input = new RendererDriverInput { gameObject = source, propertyName = "_Glow" };
		var follower = Prefabs.Blank("DrivenChild", null).AddComponent<RendererDriver>();
		follower.propertyName = "_Tint";
		follower.input = new RendererDriverInput { gameObject = driver.gameObject, propertyName = "_Glow" };
		source.SetActive(true);
		Activate(driver);
		Activate(follower);

		var graphics = Add<GraphicsManager>("_Graphics");
		Activate(graphics);

		EngineHost.RunFrames(10);
		// Hiding the source renderer after ten frames hides both driven renderers in turn, which
		// the asserts below check.
		source.renderer.enabled = false;
		EngineHost.RunFrames(10);

		Assert.Equal(CameraClearFlags.Nothing, camera.clearFlags);
		// Drawing the icons leaves each at its spaced position.
		for (int i = 0; i < icons.Count; i++) Assert.Equal(new Vector3(i * 0.1f, 0, 0), icons[i].position);
		Assert.True(icons.Count == 26, "icons: " + icons.Count);
		Assert.True(sparks.GetMaxPoint().y > 0.3f, "the sparks rise");

		var lines = outline.GetComponent<MeshFilter>().mesh;
		Assert.Equal(MeshTopology.Lines, lines.GetTopology(0));
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3, 0 }, lines.GetIndices(0));
		Assert.Equal(0.6f, outline.renderer.material.GetFloat("_LightIntensity"));

		Assert.True(trail.isVisible);
		// The trail's material time follows Time.time, and its root staying still pushes
		// _TrailBoost above 0.9.
		Assert.Equal(Time.time, trail.renderer.material.GetFloat("_MeshTime"));
		Assert.True(trail.renderer.material.GetFloat("_TrailBoost") > 0.9f, "a still trail root boosts the mesh");

		Assert.Equal(6, rain.sheets.Length);
		Assert.Equal(20, rain.sheets[0].GetComponent<MeshFilter>().mesh.vertexCount);
		Assert.NotEqual(rain.sheets[0].transform.localPosition.y, rain.sheets[1].transform.localPosition.y);

		Assert.Equal(0.7f, driver.renderer.material.GetFloat("_Glow"));
		Assert.Equal(0.7f, follower.renderer.material.GetFloat("_Tint"));
		Assert.False(driver.renderer.enabled);
		Assert.False(follower.renderer.enabled);

		graphics.DisableMeshTrails();
		Assert.True(MeshTrail.suppress);
		graphics.EnableMeshTrails();
		Assert.False(MeshTrail.suppress);
	}

	/// <summary>Loads a developer test scene and runs its first frames; the object of that name (or obj) in it.</summary>
	static GameObject Load(string scene, string obj = null)
	{
		// Two frames run after the load so Start and the first Update are done before the object
		// is found; obj is needed only where the object's name differs from the scene's.
		EngineHost.LoadScene(scene);
		EngineHost.RunFrames(2);
		return GameObject.Find(obj ?? scene);
	}

	[Fact]
	public void DeveloperTestScenesRunTheirStartAndUpdate()
	{
		// In each of these scenes the object named after the scene turns away from identity
		// rotation within a second.
		foreach (var scene in new[] { "MineTest", "ModalTestCameraRotate", "SpringTest" })
		{
			var spinner = Load(scene).transform;
			Wait(1);
			Assert.NotEqual(Quaternion.identity, spinner.rotation);
		}
		// These scenes are only loaded, so the check is that the host reports each as the loaded
		// level.
		foreach (var scene in new[] { "RemingtonTypewriterTest", "ExampleScene", "CutoffTestLines", "BarJunebugSongTest" })
		{
			Load(scene);
			Assert.Equal(scene, EngineHost.loadedLevel);
		}
		var mirror = Load("PuddleTest").transform;
		// The puddle scene registers its mirror transform as the global reflection and writes the
		// mirror's world-to-local matrix into the puddle material.
		Assert.Equal(mirror, MeshReflection.globalReflectionTransform);
		Assert.Equal(mirror.worldToLocalMatrix, GameObject.Find("Puddle").renderer.material.GetMatrix("_World2Reflection"));
		var magritte = Load("MagritteTestCamera").transform;
		Wait(1);
		// The camera's x follows the sine of game time, to three decimal places.
		Assert.Equal(Mathf.Sin(Time.time), magritte.localPosition.x, 3);

		var emit = Load("NavTestEmit");
		var navTarget = GameObject.Find("NavAgentDestinationTest").GetComponent<NavAgentDestinationTest_Target>();
		Wait(1);
		Assert.Equal(0.4f, emit.renderer.material.GetFloat("_Emit"));
		// The emit material reads 0.4, and the navigation indicator moves to (2, 0, 2).
		Assert.Equal(new Vector3(2, 0, 2), navTarget.indicator.position);

		var sparks = Load("TestParticleEmitter").GetComponent<LineParticleSystem>();
		Wait(0.8f);
		Assert.True(sparks.GetMaxPoint().y > 0.5f, "the emitter's sparks rise");

		Load("EventsTest");
		int testEvents = 0;
		// The listener is added after the scene loads, and the scene fires its test event exactly
		// once within four seconds.
		EventManager.AddEventListener("test-event", () => testEvents++);
		Wait(4);
		Assert.Equal(1, testEvents);

		var bumpy = Load("TruckTestBumpyRoad");
		var truck = GameObject.Find("TruckTest");
		Wait(4);
		Assert.NotEqual(0f, bumpy.transform.position.y);
		// The truck rides on its tires, which stand on the road; its body's up stays up.
		Assert.Equal(bumpy.transform.position.y + 1, truck.transform.position.y, 1);
		Assert.Equal(Vector3.up, truck.transform.up, new Vector3Comparer());

		// Starting at or left of x = 2, the chaser must pass that mark within four seconds.
		var chaser = Load("AccelerationTest");
		Wait(4);
		Assert.True(chaser.transform.position.x > 2, "the chaser accelerates to its target: " + chaser.transform.position.x);
		var cutoff = Load("CutoffTest");
		Wait(4);
		Assert.True(cutoff.transform.position.z > -30, "the cutoff test approaches");
		var farm = Load("MarquezFarmTest");
		Wait(1);
		Assert.True(farm.GetComponent<Animation>()["MarquezFarm"].time > 0, "the farm clip plays");
		Load("MineTramTest");
		Wait(1);
		Assert.Equal(3f, Camera.main.transform.position.x, 3);

		Load("JoystickTest");
		// A held horizontal axis of 1 moves the camera to positive x within two frames.
		EngineHost.SetAxis("Horizontal", 1);
		EngineHost.RunFrames(2);
		Assert.True(Camera.main.transform.localPosition.x > 0, "the joystick moves the camera");

		Load("InteractionTest");
		var shannon = GameObject.Find("Shannon").GetComponent<CharacterManager>();
		var intern = GameObject.Find("Intern").transform;
		// The console alias walks the character right past x = 1, and the space key advances the
		// scene.
		Commands.Run("console MoveShannonToTarget");
		Commands.Run("key Space");
		Wait(4);
		Assert.True(shannon.transform.position.x > 1, "the console alias walks Shannon: " + shannon.transform.position.x);
		Assert.Equal(GameObject.Find("Conway").GetComponent<CharacterManager>().focus, shannon.poi.poi);
		// At its point of interest the character's platform mobility drops to zero.
		Assert.Equal(0f, shannon.platform.mobility);
		Assert.True(intern.position.x > -3, "the intern walks to its first spot");

		Load("ModalTest");
		var modal = GameObject.Find("ModalTest").GetComponent<ModalTest>().modal;
		var button = ((TextButtonTest)UnityEngine.Object.FindObjectsOfType(typeof(TextButtonTest))[0]).GetComponent<TextRendererButton>();
		var actor = GameObject.Find("Joseph").GetComponent<Actor>();
		// The 0.3-second wait clears the quarter-second gap a press needs after the last one.
		Wait(0.3f);
		Assert.Equal("(clicked ModalTestObject)", Commands.Click("ModalTestObject"));
		Wait(3);
		// The button layer with the empty token shows text containing "Button".
		Assert.Contains("Button", button.layers.Find(l => l.token == "").guiText.text);
		Assert.NotNull(button.clickAction);
		Assert.Equal("JOSEPH", modal.text);
		Assert.False(modal.visible);
		Assert.Equal("Talk", actor.modal.icons[0].gameObject.name);
		var icon = actor.modal.icons[0].gameObject;
		// The cursor is drawn to the Talk icon's viewport point plus the icon's screen offset.
		Assert.Equal(Camera.main.WorldToViewportPoint(icon.transform.position) + (Vector3)icon.GetComponent<GUILine>().screenOffset, Cursor.main.hauntedTargetPosition);
	}

	/// <summary>
	/// Compares vectors within 0.01 in length of their difference, so float noise in positions does
	/// not fail an assert.
	/// </summary>
	class Vector3Comparer : IEqualityComparer<Vector3>
	{
		public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.01f; }
		/// <summary>
		/// A constant hash sends every comparison to Equals, since vectors equal within tolerance
		/// could otherwise hash apart.
		/// </summary>
		public int GetHashCode(Vector3 v) { return 0; }
	}

	[Fact]
	public void TheCartDrivesToTheClickedPointAndTheMusicTestChainsItsChunks()
	{
		var cart = Load("DriveTestCart", "Cart").GetComponent<DriveTestCart>();
		var marker = UnityEngine.Object.FindObjectsOfType(typeof(Marker)).Cast<Marker>().First();
		var trigger = GameObject.Find("Ground");
		Cursor.main.position = new Vector3(0, 0, 12);
		// RequireReceiver makes the send raise an error if nothing on the ground handles the
		// press.
		trigger.SendMessage("OnCursorDown", SendMessageOptions.RequireReceiver);
		Wait(1);
		Assert.True(cart.speed > 0.5f, "the cart speeds up: " + cart.speed);
		Wait(2);

		// The marker is placed at the clicked point, (0, 0, 12), while the cart drives along z
		// toward it.
		Assert.Equal(new Vector3(0, 0, 12), marker.transform.position);
		// After three seconds the cart is between z = 3 and 12, still on the straight line x = 0,
		// y = 0.
		Assert.InRange(cart.transform.position.z, 3f, 12f);
		Assert.Equal(0f, cart.transform.position.x, 2);
		Assert.Equal(0f, cart.transform.position.y, 2);
		Assert.True(cart.travelDistance > 3, "the wheels roll: " + cart.travelDistance);
		// The camera's parent follows the cart's position.
		Assert.Equal(cart.transform.position, Camera.main.transform.parent.position);

		var music = Load("MusicControllerTest", "Music");
		var hats = music.GetComponent<MusicControllerTest>().chunks[0].clip;
		var breakClip = music.GetComponent<MusicControllerTest>().chunks[1].clip;
		int breakEnds = 0;
		EventManager.AddEventListener("break-ends", () => breakEnds++);
		var sources = music.GetComponents<AudioSource>();
		Wait(1);
		// One second in, the first source plays the first chunk, the hats loop.
		Assert.Equal(hats, sources[0].clip);

		EventManager.TriggerEvent("play-break");
		Wait(2.5f);
		// The break clip takes the second source, and once it ends the hats return and break-ends
		// fires once.
		Assert.Equal(breakClip, sources[1].clip);
		Wait(1);
		Assert.Equal(hats, sources[0].clip);
		Assert.Equal(1, breakEnds);

		var junebug = Load("MusicControllerJunebugTest", "JunebugMusic").GetComponent<MusicControllerJunebugTest>();
		var junebugSources = junebug.GetComponents<AudioSource>();
		Wait(1);
		Assert.Equal(junebug.chunks[0].clip, junebugSources[0].clip);
		// The verse event leaves the first chunk playing and loads the second chunk into the
		// second source.
		EventManager.TriggerEvent("play-verse-2-3");
		Wait(2);
		Assert.Equal(junebug.chunks[0].clip, junebugSources[0].clip);
		Assert.Equal(junebug.chunks[1].clip, junebugSources[1].clip);
	}

	[Fact]
	public void RiftTestScenesShowTheModalInViewAndActOnItsAction()
	{
		EngineHost.LoadScene("RiftTestModal");
		// Locking the cursor to the center means that aiming the rig is what picks the target.
		RiftCursor.main.lockToCenter = true;
		var rig = GameObject.Find("Rift").transform;
		var sightline = RiftSightline.main.transform;
		var frustumScale = GameObject.Find("Frustum").GetComponent<RiftFrustum>();
		var cursor = GameObject.Find("RiftTestCursor").GetComponent<RiftTestCursor>();
		var lamp = GameObject.Find("Lamp");
		var actor = lamp.GetComponent<RiftTestActor>();
		var modal = actor.modal;
		var action = GameObject.Find("Look");
		var follow = GameObject.Find("RiftTestFollow");
		var depth = GameObject.Find("RiftTestSmoothDepth");
		var dialog2 = GameObject.Find("RiftTestDialog2");

		Wait(1);
		// The frustum's x scale is tan(30°) × 50, about 28.868.
		Assert.Equal(Mathf.Tan(30 * Mathf.Deg2Rad) * 50, frustumScale.transform.localScale.x, 3);
		Assert.True(modal.renderer.enabled);
		Assert.Equal(1f, modal.renderer.material.GetFloat("_Alpha"));
		Assert.Equal(1, cursor.users);
		Assert.Equal(1f, cursor.renderer.material.GetFloat("_Alpha"));
		Assert.Equal(sightline.position + Vector3.up, follow.transform.position);
		Assert.Equal(new Vector3(0, 0, 8.5f), depth.transform.position, new Vector3Comparer());
		// The dialog scales to half the distance from the sightline to the lamp, so at 10 units it
		// is 5 across.
		Assert.Equal(Vector3.one * 0.5f * Vector3.Distance(sightline.position, lamp.transform.position), dialog2.transform.localScale, new Vector3Comparer());

		// Turning the rig toward the action object brings it under the centered cursor before the
		// press.
		rig.LookAt(action.transform.position);
		EngineHost.RunFrames(2);
		EngineHost.PressMouseButton(0);
		EngineHost.RunFrames(3);
		Assert.Equal(actor, RiftTestActor.current);
		Wait(0.5f);
		// Half a second after the action, the modal is hidden and the cursor has no users; one
		// second later the actor is cleared and the modal returns.
		Assert.False(modal.renderer.enabled);
		Assert.Equal(0, cursor.users);
		Wait(1);
		Assert.Null(RiftTestActor.current);
		Assert.True(modal.renderer.enabled);
	}
}
