using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J21 (the computer game inside the game), J22 (the assistants game), J23 (MIDI), J24 (the VR
/// act), J14 (line art and effects), J40 (developer test scenes).</summary>
public class MiscTests : GameTest
{
	public MiscTests()
	{
		ScenesXanadu.Register();
	}

	static GameObject Activate(Component c)
	{
		c.gameObject.SetActive(true);
		return c.gameObject;
	}

	static Marker Marker()
	{
		var marker = ScenesActOne.Marker(null);
		Activate(marker);
		return marker;
	}

	static TextAsset Xml(string text)
	{
		return new TextAsset(text);
	}

	/// <summary>The computer game's scene in act three, its opening a one-line conversation.</summary>
	static void XanaduScene(TextAsset researchResults = null)
	{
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

		EventManager.TriggerEvent("use-pdp");
		Assert.Equal("xanadu", Var("hotmk-entry-point"));
		Wait(12);

		Assert.Equal("Xanadu", EngineHost.loadedLevel);
		Assert.Equal("pdp", XanaduSimulation.main.activeScene.name);
		Assert.True(XanaduSimulation.main.activeScene.root.activeSelf);
		int keys = 0, returns = 0;
		EventManager.AddEventListener("typewriter-on-key", () => keys++);
		EventManager.AddEventListener("typewriter-on-return", () => returns++);
		var carriage = GameObject.Find("Carriage").transform;
		Wait(2);
		Assert.True(carriage.localPosition.x > -0.95f, "typed keys move the carriage: " + carriage.localPosition.x);
		Wait(15);
		Assert.True(keys > 10, "keys typed: " + keys);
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
			EngineHost.RunFrames(3);
			Assert.Equal(name, simulation.activeScene.name);
		}
		Assert.True(simulation.simulationCamera.transform.localPosition.z < 0, "the tunnel moves the camera");

		simulation.glitched = true;
		simulation.Load("missing");
		Assert.Null(simulation.activeScene);

		var heard = new List<string>();
		EventManager.AddEventListener("enable-degauss-action", () => heard.Add("degauss"));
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
		bool secondShown = frames[1].gameObject.activeSelf;

		XanaduNoise.main.SetLevel(0.9f);
		EngineHost.RunFrames(1);

		Assert.True(peaks > 0);
		Assert.Equal(secondShown ^ (peaks % 2 == 1), frames[1].gameObject.activeSelf);
		Assert.NotEqual(frames[0].gameObject.activeSelf, frames[1].gameObject.activeSelf);
	}

	[Fact]
	public void AssistantsAreHiredAssignedAndADayChangesTheScores()
	{
		XanaduScene(Xml("<results><result category=\"debugging\" realism=\"7\" romance=\"-3\">$assistant fixed the map.</result></results>"));

		EventManager.TriggerEvent("xanadu-new-hire");
		EventManager.TriggerEvent("xanadu-new-hire");
		Assert.Equal("1", Var("xanadu-resources-assistants"));
		Assert.Equal("6", Var("xanadu-resources-assistants-hireable"));
		EventManager.TriggerEvent("xanadu-assign-debugging-1");
		Assert.Equal("0", Var("xanadu-resources-today-available-assistants"));

		EventManager.TriggerEvent("xanadu-advance-day");
		Assert.Equal("pdp", XanaduSimulation.main.activeScene.name);
		Assert.Equal("1", Var("xanadu-resources-time"));
		Assert.Equal("1", Var("xanadu-resources-message-count"));
		string hire = Var("xanadu-resources-last-hire");
		Assert.Equal(TextUtils.UppercaseFirst(hire.Replace("_", " ")) + " fixed the map.", Var("xanadu-resources-message-1"));
		Assert.Equal("7", Var("xanadu-resources-realism"));
		Assert.Equal("0", Var("xanadu-resources-romance"));
		int mold = int.Parse(Var("xanadu-resources-mold"));
		Assert.InRange(mold, 8, 11);
		Assert.Equal("false", Var("xanadu-resources-hired-today"));

		// The XML result is used once; the next debugging day falls back to the fixed message.
		EventManager.TriggerEvent("xanadu-assign-debugging-1");
		EventManager.TriggerEvent("xanadu-advance-day");
		Assert.EndsWith(" fixed bugs.", Var("xanadu-resources-message-1"));
		Assert.InRange(int.Parse(Var("xanadu-resources-realism")), 15, 18);

		EventManager.TriggerEvent("pdp-skeletons-appear");
		Assert.Equal("0", Var("xanadu-resources-mold"));
		EventManager.TriggerEvent("display-resources");
		Assert.Equal("resources", XanaduSimulation.main.activeScene.name);
	}

	[Fact]
	public void AMidiControlChangeDrivesItsSmoothedShaderGlobal()
	{
		Level();
		var device = new Midi.InputDevice("test-port");
		Midi.InputDevice.InstalledDevices.Add(device);
		try
		{
			var control = Add<MidiControl>("_Midi");
			control.portName = "test-port";
			control.maxControls = 8;
			control.resolution = 127;
			control.smoothing = 0.1f;
			control.gameObject.AddComponent<MidiControlShaderGlobals>();
			Activate(control);
			var display = Add<XanaduDisplay>("_XanaduDisplay");
			var noise = display.gameObject.AddComponent<XanaduNoise>();
			noise.vectorTransform = display.transform;
			display.gameObject.AddComponent<XanaduTesting>();
			Activate(display);
			var scaled = Add<MidiControlTest>("_MidiControlTest");
			scaled.obj = scaled.transform;
			Activate(scaled);
			Activate(Add<BarTest>("_BarTest"));
			EngineHost.RunFrames(1);

			device.Receive(0, 127);
			device.Receive(1, 127);
			device.Receive(3, 127);
			device.Receive(9, 127);
			EngineHost.RunFrames(2);
			float early = Shader.GetGlobalFloat("_Midi3");
			Wait(2);

			Assert.InRange(early, 0.01f, 0.9f);
			Assert.InRange(Shader.GetGlobalFloat("_Midi3"), 0.99f, 1.01f);
			Assert.Equal(3, control.ccActive.Count);
			Assert.Equal(1f, display.ghosting, 2);
			Assert.Equal(5f, scaled.transform.localScale.x, 1);
			Assert.Equal(new Vector3(10, 0, 10), Camera.main.transform.localPosition, new Vector3Comparer());
		}
		finally
		{
			Midi.InputDevice.InstalledDevices.Remove(device);
		}
	}

	[Fact]
	public void LineArtAndEffectsRunTheirFramesAndSetWhatTheyDrive()
	{
		Level();
		var camera = Camera.main;
		camera.gameObject.AddComponent<PrimitiveManager>();
		MeshTrail.suppress = false;

		var icons = new List<Transform>();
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
		sparks.Emit();

		var lineData = Prefabs.Quad();
		lineData.uv = new Vector2[4];
		lineData.SetIndices(new[] { 0, 1, 1, 2, 2, 3, 3, 0 }, MeshTopology.Lines, 0);
		var outline = Prefabs.Blank("Outline", null).AddComponent<LineFilter>();
		outline.lineData = lineData;
		var lit = outline.gameObject.AddComponent<LineLight>();
		var lamp = Add<Light>("Lamp");
		lamp.intensity = 0.6f;
		Activate(lamp);
		Activate(Add<LineLightGlobal>("_LineLight")).GetComponent<LineLightGlobal>().primaryLight = lamp;
		Activate(outline);

		var trailRoot = Add<MeshTrailManager>("TrailRoot");
		trailRoot.motionPoints = new[] { trailRoot.transform };
		trailRoot.motionRange = new Vector2(0, 1);
		var trailObject = Prefabs.Blank("Trail", trailRoot.gameObject);
		var trail = trailObject.AddComponent<MeshTrail>();
		trail.frameCount = 4;
		trail.fadePropertyName = "_Fade";
		trail.fadeMultiplier = 1;
		trailObject.AddComponent<MeshTrailTestSpin>().eulerSpin = new Vector3(0, 90, 0);
		var proxy = Prefabs.Blank("TrailProxy", trailObject).AddComponent<VisibilityProxy>();
		proxy.parent = trailObject;
		Activate(trailRoot);

		var reflective = Prefabs.Blank("Puddle", null);
		reflective.renderer.materials = new[] { new Material("") { name = "Reflection" } };
		reflective.AddComponent<MeshReflection>().reflectionTransform = Add<Transform>("Mirror").transform;
		reflective.SetActive(true);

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
		Activate(rain);

		var source = Prefabs.Blank("GlowSource", null);
		source.renderer.material.SetFloat("_Glow", 0.7f);
		var driver = Prefabs.Blank("Driven", null).AddComponent<RendererDriver>();
		driver.propertyName = "_Glow";
		driver.input = new RendererDriverInput { gameObject = source, propertyName = "_Glow" };
		var follower = Prefabs.Blank("DrivenChild", null).AddComponent<RendererDriver>();
		follower.propertyName = "_Tint";
		follower.input = new RendererDriverInput { gameObject = driver.gameObject, propertyName = "_Glow" };
		source.SetActive(true);
		Activate(driver);
		Activate(follower);

		Activate(Add<ObsoleteManager>("_Obsolete"));
		var graphics = Add<GraphicsManager>("_Graphics");
		Activate(graphics);

		EngineHost.RunFrames(10);
		source.renderer.enabled = false;
		EngineHost.RunFrames(10);

		Assert.Equal(CameraClearFlags.Nothing, camera.clearFlags);
		for (int i = 0; i < icons.Count; i++) Assert.Equal(new Vector3(i * 0.1f, 0, 0), icons[i].position);
		Assert.True(icons.Count == 26, "icons: " + icons.Count);
		Assert.True(sparks.GetMaxPoint().y > 0.3f, "the sparks rise");

		var lines = outline.GetComponent<MeshFilter>().mesh;
		Assert.Equal(MeshTopology.Lines, lines.GetTopology(0));
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3, 0 }, lines.GetIndices(0));
		Assert.Equal(0.6f, outline.renderer.material.GetFloat("_LightIntensity"));

		Assert.True(trail.isVisible);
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

	static CharacterManager Character(string name, Vector3 position)
	{
		var go = Scenes.Make(name);
		go.transform.position = position;
		var animation = go.AddComponent<Animation>();
		foreach (var state in new[] { "Idle", "Walk", "Run" }) animation.AddClip(new AnimationClip { length = 1 }, name + state);
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<CharacterPlatformMovement>();
		go.AddComponent<CharacterPointOfInterest>().head = Scenes.Make("Head", go).transform;
		var manager = go.AddComponent<CharacterManager>();
		manager.focus = Scenes.Make("Focus", go).transform;
		go.SetActive(true);
		return manager;
	}

	static T Run<T>(string name, Action<T> setup = null, bool blank = false) where T : Component
	{
		var go = blank ? Prefabs.Blank(name, null) : Scenes.Make(name);
		var c = go.AddComponent<T>();
		if (setup != null) setup(c);
		go.SetActive(true);
		return c;
	}

	[Fact]
	public void DeveloperTestScenesRunTheirStartAndUpdate()
	{
		Level();
		var camera = Camera.main.transform;
		int testEvents = 0;
		EventManager.AddEventListener("test-event", () => testEvents++);

		var spinners = new Transform[] { Run<MineTest>("MineTest").transform, Run<ModalTestCameraRotate>("ModalTestCameraRotate").transform, Run<SpringTest>("SpringTest").transform };
		var puddle = Run<PuddleTest>("PuddleTest");
		var emit = Run<NavTestEmit>("NavTestEmit", c => c.emit = 0.4f, true);
		Run<RemingtonTypewriterTest>("RemingtonTypewriterTest", c => c.gameObject.AddComponent<GUIText>());
		var magritte = Run<MagritteTestCamera>("MagritteTestCamera");
		var button = ((GameObject)UnityEngine.Object.Instantiate(Prefabs.DialogButton())).GetComponent<TextRendererButton>();
		button.gameObject.AddComponent<TextButtonTest>();
		var sparks = Run<LineParticleSystem>("TestParticleEmitter", c => {
			c.particleCount = 3;
			c.baseVelocity = Vector3.up;
			c.gameObject.AddComponent<TestParticleEmitter>();
		}, true);
		Run<EventsTest>("EventsTest");
		var bumpy = Run<TruckTestBumpyRoad>("TruckTestBumpyRoad", c => c.magnitude = 1);
		Run<ExampleScene>("ExampleScene");
		Run<BarJunebugSongTest>("BarJunebugSongTest");
		Run<NavTestEmblem>("NavTestEmblem", null, true);
		Run<CutoffTestLines>("CutoffTestLines", null, true);
		var mouse = Run<MouseEventTest>("MouseEventTest");
		var chaser = Run<AccelerationTest>("AccelerationTest", c => {
			c.target = Scenes.Make("AccelerationTarget").transform;
			c.target.position = new Vector3(5, 0, 0);
			c.maxSpeed = 2;
			c.acceleration = 4;
		});
		var cutoff = Run<CutoffTest>("CutoffTest", c => {
			c.transform.position = new Vector3(0, 1, -30);
			c.obj = Prefabs.Blank("CutoffObj", null).transform;
			c.fog = Prefabs.Blank("CutoffFog", null).transform;
		});
		Run<EdgeModalTest>("EdgeModalTest", c => c.actor = Scenes.Make("EdgeActor").transform);
		var farm = Run<MarquezFarmTest>("MarquezFarmTest", c => c.gameObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 100 }, "MarquezFarm"));
		var tram = Run<MineTramTest>("MineTramTest", c => {
			c.gameObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 10 }, "ElkhornMineTramRailAB");
			Scenes.Make("Tram", c.gameObject).transform.localPosition = new Vector3(3, 0, 0);
		});
		var navTarget = Run<NavAgentDestinationTest_Target>("NavAgentDestinationTest", c => {
			c.transform.position = new Vector3(2, 0, 2);
			c.agent = Scenes.Make("NavAgent").AddComponent<NavMeshAgent>();
			c.agent.gameObject.SetActive(true);
			c.indicator = Scenes.Make("NavIndicator").transform;
			c.navMesh = Prefabs.Blank("NavMesh", null);
		});
		var truck = Run<TruckTest>("TruckTest", c => {
			c.spring = 0.1f; c.damping = 0.9f; c.timescale = 0.5f;
			c.tireFrontLeft = Scenes.Make("TireFL").transform; c.tireFrontLeft.position = new Vector3(-1, 1, 1);
			c.tireFrontRight = Scenes.Make("TireFR").transform; c.tireFrontRight.position = new Vector3(1, 1, 1);
			c.tireBackLeft = Scenes.Make("TireBL").transform; c.tireBackLeft.position = new Vector3(-1, 1, -1);
			c.tireBackRight = Scenes.Make("TireBR").transform; c.tireBackRight.position = new Vector3(1, 1, -1);
		});
		var dialogBox = (GameObject)UnityEngine.Object.Instantiate(Prefabs.DialogBox());
		Scenes.Make("Conway").SetActive(true);
		var boxTest = dialogBox.AddComponent<DialogBoxTest>();
		var modal = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("ActionModal"))).GetComponent<ActionModal>();
		Run<ModalTest>("ModalTest", c => c.modal = modal);
		var modalObject = Run<ModalTestObject>("ModalTestObject", c => c.modal = modal);

		var shannon = Character("Shannon", Vector3.zero);
		var conway = Character("Conway", new Vector3(0, 0, -3));
		var interaction = Run<InteractionTest>("InteractionTest", c => {
			c.shannonManager = shannon;
			c.conwayManager = conway;
			c.shannonTarget = Scenes.Make("ShannonTarget").transform;
			c.shannonTarget.position = new Vector3(4, 0, 0);
			c.gameObject.AddComponent<DeveloperConsole>();
			c.gameObject.AddComponent<InteractionTestConsoleShortcuts>();
		});
		var slope = Run<SlopeTest>("SlopeTest", c => c.player = shannon);
		var intern = Character("Intern", new Vector3(-4, 0, 0));
		var internTest = intern.gameObject.AddComponent<HotmkInternTest>();
		internTest.firstSpot = Scenes.Make("FirstSpot").transform;
		internTest.secondSpot = Scenes.Make("SecondSpot").transform;
		internTest.secondSpot.position = new Vector3(-4, 0, 6);
		internTest.disableEventName = "intern-stop";
		internTest.enableEventName = "intern-go";
		var gestures = Run<CharacterGestures>("Gestures", c => {
			c.gameObject.AddComponent<Animation>();
			c.gestures = new[] { "Idle1", "Idle2", "Idle3" }.Select(n => new Gesture { name = n, mainClip = new AnimationClip { length = 2, wrapMode = WrapMode.Loop } }).ToArray();
		});
		Run<GestureTest>("GestureTest", c => c.gestures = gestures);

		var actor = Add<Actor>("Joseph");
		actor.labels = new List<ActorLabel>();
		var talk = actor.gameObject.AddComponent<EventAction>();
		talk.action = "Talk";
		talk.eventName = "talk-to-joseph";
		Activate(actor);
		Run<TestHauntMouse>("TestHauntMouse", c => c.targetActor = actor);

		EngineHost.SetAxis("Horizontal", 1);
		Run<JoystickTest>("JoystickTest", c => c.speedX = 10);
		EngineHost.RunFrames(2);
		Assert.True(camera.localPosition.x > 0, "the joystick moves the camera");
		var before = camera.rotation;

		interaction.GetComponent<DeveloperConsole>().Execute("MoveShannonToTarget");
		mouse.SendMessage("OnCursorDown", SendMessageOptions.RequireReceiver);
		modalObject.SendMessage("OnCursorUpAsButton", SendMessageOptions.RequireReceiver);
		EngineHost.PressKey(KeyCode.Space);
		Wait(4);

		foreach (var spinner in spinners) Assert.NotEqual(Quaternion.identity, spinner.rotation);
		Assert.Equal(puddle.transform, MeshReflection.globalReflectionTransform);
		Assert.Equal(0.4f, emit.renderer.material.GetFloat("_Emit"));
		Assert.Equal(Mathf.Sin(Time.time), magritte.transform.localPosition.x, 3);
		Assert.Contains("Button", button.layers.Find(l => l.token == "").guiText.text);
		Assert.NotNull(button.clickAction);
		Assert.True(sparks.GetMaxPoint().y > 0.5f, "the emitter's sparks rise");
		Assert.Equal(1, testEvents);
		Assert.NotEqual(0f, bumpy.transform.position.y);
		Assert.True(chaser.transform.position.x > 2, "the chaser accelerates to its target: " + chaser.transform.position.x);
		Assert.True(cutoff.transform.position.z > -30, "the cutoff test approaches");
		Assert.True(farm.animation["MarquezFarm"].time > 0, "the farm clip plays");
		Assert.Equal(3f, camera.position.x, 3);
		Assert.Equal(new Vector3(2, 0, 2), navTarget.indicator.position);
		Assert.Equal(new Vector3(0, 1, 0), truck.transform.position, new Vector3Comparer());
		Assert.Equal(0.2f, boxTest.width);
		Assert.Equal("JOSEPH", modal.text);
		Assert.False(modal.visible);
		Assert.True(shannon.transform.position.x > 1, "the console alias walks Shannon: " + shannon.transform.position.x);
		Assert.Equal(conway.focus, shannon.poi.poi);
		Assert.Equal(0f, shannon.platform.mobility);
		Assert.True(intern.transform.position.x > -3, "the intern walks to its first spot");
		Assert.Equal("Talk", actor.modal.icons[0].gameObject.name);
		var icon = actor.modal.icons[0].gameObject;
		Assert.Equal(Camera.main.WorldToViewportPoint(icon.transform.position) + (Vector3)icon.GetComponent<GUILine>().screenOffset, Cursor.main.hauntedTargetPosition);
	}

	class Vector3Comparer : IEqualityComparer<Vector3>
	{
		public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.01f; }
		public int GetHashCode(Vector3 v) { return 0; }
	}

	[Fact]
	public void TheCartDrivesToTheClickedPointAndTheMusicTestChainsItsChunks()
	{
		Level();
		var marker = Marker();
		var cart = Add<DriveTestCart>("Cart");
		cart.gameObject.AddComponent<NavMeshAgent>();
		cart.axleExtent = 0.5f; cart.wheelExtent = 1; cart.wheelRadius = 0.3f;
		cart.maxSteeringAngle = 30; cart.minSpeed = 0.1f; cart.maxSpeed = 3; cart.acceleration = 2;
		cart.stoppingDistance = 0.5f; cart.reverseAngle = 30; cart.reverseDistance = 3; cart.turnRadius = 2;
		cart.steeringWheelFactor = 90; cart.springFactor = 0.1f; cart.springDamping = 0.9f; cart.springTimescale = 0.5f;
		cart.suspensionFactor = 10;
		cart.body = Scenes.Make("Body", cart.gameObject).transform;
		cart.suspension = Scenes.Make("Suspension", cart.body.gameObject).transform;
		foreach (var wheel in new[] { "frontWheelLeft", "frontWheelRight", "backWheelLeft", "backWheelRight", "steeringWheel" })
			typeof(DriveTestCart).GetField(wheel).SetValue(cart, Scenes.Make(wheel, cart.gameObject).transform);
		Activate(cart);
		marker.follower = cart.agent;
		var trigger = Add<DriveTestTrigger>("Ground");
		trigger.gameObject.layer = 13;
		trigger.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		trigger.transform.position = new Vector3(0, -0.5f, 0);
		Activate(trigger);
		EngineHost.RunFrames(1);

		Cursor.main.position = new Vector3(0, 0, 12);
		trigger.SendMessage("OnCursorDown", SendMessageOptions.RequireReceiver);
		Wait(1);
		Assert.True(cart.speed > 0.5f, "the cart speeds up: " + cart.speed);
		Wait(2);

		Assert.Equal(new Vector3(0, 0, 12), marker.transform.position);
		Assert.InRange(cart.transform.position.z, 3f, 12f);
		Assert.Equal(0f, cart.transform.position.x, 2);
		Assert.Equal(0f, cart.transform.position.y, 2);
		Assert.True(cart.travelDistance > 3, "the wheels roll: " + cart.travelDistance);
		Assert.Equal(cart.transform.position, Camera.main.transform.parent.position);

		var music = Add<MusicControllerTest>("Music");
		music.gameObject.AddComponent<AudioSource>();
		music.gameObject.AddComponent<AudioSource>();
		var hats = new AudioClip("hats", 2);
		var breakClip = new AudioClip("break", 1);
		music.chunks = new List<MusicChunk> {
			new MusicChunk { name = "hats", clip = hats, length = 2 },
			new MusicChunk { name = "break", clip = breakClip, length = 1, endingEvent = "break-ends" },
		};
		music.testConversation = Xml("<conversation><scene name=\"intro\"><line event=\"start-song\">One, two.</line></scene></conversation>");
		int breakEnds = 0;
		EventManager.AddEventListener("break-ends", () => breakEnds++);
		Activate(music);
		var sources = music.GetComponents<AudioSource>();
		Wait(1);
		Assert.Equal(hats, sources[0].clip);

		EventManager.TriggerEvent("play-break");
		Wait(2.5f);
		Assert.Equal(breakClip, sources[1].clip);
		Wait(1);
		Assert.Equal(hats, sources[0].clip);
		Assert.Equal(1, breakEnds);

		var junebug = Add<MusicControllerJunebugTest>("JunebugMusic");
		junebug.gameObject.AddComponent<AudioSource>();
		junebug.gameObject.AddComponent<AudioSource>();
		var hold = new AudioClip("hold", 2);
		var verse = new AudioClip("verse-2", 1);
		junebug.chunks = new List<MusicChunk> {
			new MusicChunk { name = "hold", clip = hold, length = 2 },
			new MusicChunk { name = "verse-2", clip = verse, length = 1 },
			new MusicChunk { name = "chorus-2", clip = new AudioClip("chorus-2", 1), length = 1 },
		};
		junebug.testConversation = music.testConversation;
		Activate(junebug);
		var junebugSources = junebug.GetComponents<AudioSource>();
		Wait(1);
		Assert.Equal(hold, junebugSources[0].clip);
		EventManager.TriggerEvent("play-verse-2-3");
		Wait(2);
		Assert.Equal(hold, junebugSources[0].clip);
		Assert.Equal(verse, junebugSources[1].clip);
	}

	[Fact]
	public void RiftTestScenesShowTheModalInViewAndActOnItsAction()
	{
		Level(GameStateManager.Act.TheEntertainment);
		ScenesXanadu.LowerDepthsRift();
		RiftCursor.main.lockToCenter = true;
		var rig = GameObject.Find("Rift").transform;
		var sightline = RiftSightline.main.transform;
		var frustum = Scenes.Make("Frustum", sightline.gameObject);
		frustum.tag = "RiftFrustum";
		frustum.layer = 2;
		frustum.transform.localPosition = new Vector3(0, 0, 25);
		frustum.AddComponent<BoxCollider>().isTrigger = true;
		var frustumScale = frustum.AddComponent<RiftFrustum>();
		var cursor = Run<RiftTestCursor>("RiftTestCursor", c => c.baseAlpha = 1, true);
		Run<RiftTestModalGlobals>("RiftTestModalGlobals", c => { c.iconColorBase = Color.black; c.iconColorOver = Color.white; c.iconColorDown = Color.red; });
		Run<RiftWidgetGlobals>("RiftWidgetGlobals");
		Run<RiftCorrectionShortcuts>("RiftCorrectionShortcuts");

		var lamp = Scenes.Make("Lamp");
		lamp.transform.position = new Vector3(2, 0, 8);
		lamp.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
		var modal = Prefabs.Blank("Modal", lamp).AddComponent<RiftTestModal>();
		var action = Prefabs.Blank("Look", modal.gameObject);
		action.transform.position = new Vector3(2, 0, 7);
		action.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
		action.AddComponent<RiftTestModalAction>().message = "OnLook";
		var actor = lamp.AddComponent<RiftTestActor>();
		actor.modal = modal;
		lamp.AddComponent<RiftTestActorLook>();
		lamp.AddComponent<RiftWidget>().faceCamera = true;
		lamp.SetActive(true);

		var follow = Run<RiftTestFollow>("RiftTestFollow", c => { c.follow = sightline; c.offset = Vector3.up; });
		var depth = Run<RiftTestSmoothDepth>("RiftTestSmoothDepth", c => { c.smoothing = 0.1f; c.depthMultiplier = 1; });
		Run<RiftTestDialog>("RiftTestDialog", c => { c.target = lamp.transform; c.text = Scenes.Make("Text").transform; c.fill = Scenes.Make("Fill").transform; c.fillDistance = 1; });
		var dialog2 = Run<RiftTestDialog2>("RiftTestDialog2", c => { c.target = lamp.transform; c.distance = 0.5f; });

		Wait(1);
		Assert.Equal(Mathf.Tan(30 * Mathf.Deg2Rad) * 50, frustumScale.transform.localScale.x, 3);
		Assert.True(modal.renderer.enabled);
		Assert.Equal(1f, modal.renderer.material.GetFloat("_Alpha"));
		Assert.Equal(1, cursor.users);
		Assert.Equal(1f, cursor.renderer.material.GetFloat("_Alpha"));
		Assert.Equal(sightline.position + Vector3.up, follow.transform.position);
		Assert.Equal(new Vector3(0, 0, 8.5f), depth.transform.position, new Vector3Comparer());
		Assert.Equal(Vector3.one * 0.5f * Vector3.Distance(sightline.position, lamp.transform.position), dialog2.transform.localScale, new Vector3Comparer());

		rig.LookAt(action.transform.position);
		EngineHost.RunFrames(2);
		EngineHost.PressMouseButton(0);
		EngineHost.RunFrames(3);
		Assert.Equal(actor, RiftTestActor.current);
		Wait(0.5f);
		Assert.False(modal.renderer.enabled);
		Assert.Equal(0, cursor.users);
		Wait(1);
		Assert.Null(RiftTestActor.current);
		Assert.True(modal.renderer.enabled);
	}
}
