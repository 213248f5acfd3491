// The developer test scenes (`dotnet run --project host -- SpringTest`): each registered under the name of
// its test script; the scripts that belong together share one scene, registered under each of their names.
// Each holds the managers and its test objects, blank art.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ScenesDeveloperTests
{
	public static void Register()
	{
		Test("MineTest", () => Run<MineTest>("MineTest"));
		Test("ModalTestCameraRotate", () => Run<ModalTestCameraRotate>("ModalTestCameraRotate"));
		Test("SpringTest", () => Run<SpringTest>("SpringTest"));
		// The puddle mirrors the scene in the test's transform, which PuddleTest makes the global one.
		Test("PuddleTest", () => {
			Run<PuddleTest>("PuddleTest");
			Run<MeshReflection>("Puddle", c => c.renderer.materials = new[] { new Material("") { name = "PuddleReflection" } }, true);
		});
		Test("RemingtonTypewriterTest", () => Run<RemingtonTypewriterTest>("RemingtonTypewriterTest", c => c.gameObject.AddComponent<GUIText>()));
		Test("MagritteTestCamera", () => Run<MagritteTestCamera>("MagritteTestCamera"));
		Test("EventsTest", () => Run<EventsTest>("EventsTest"));
		Test("ExampleScene", () => Run<ExampleScene>("ExampleScene"));
		Test("JoystickTest", () => Run<JoystickTest>("JoystickTest", c => c.speedX = c.speedY = 10));
		Test("TestParticleEmitter", () => Run<LineParticleSystem>("TestParticleEmitter", c => {
			c.particleCount = 3;
			c.baseVelocity = Vector3.up;
			c.gameObject.AddComponent<TestParticleEmitter>();
		}, true));
		Test("AccelerationTest", () => Run<AccelerationTest>("AccelerationTest", c => {
			c.target = Scenes.Place("AccelerationTarget", new Vector3(5, 0, 0));
			c.maxSpeed = 2;
			c.acceleration = 4;
		}));
		Test("MarquezFarmTest", () => Run<MarquezFarmTest>("MarquezFarmTest", c => Scenes.Anim(c.gameObject, 100, "MarquezFarm")));
		Test("MineTramTest", () => Run<MineTramTest>("MineTramTest", c => {
			Scenes.Anim(c.gameObject, 10, "ElkhornMineTramRailAB");
			Scenes.Make("Tram", c.gameObject).transform.localPosition = new Vector3(3, 0, 0);
		}));
		Test("CutoffTest,CutoffTestLines", () => {
			Run<CutoffTestLines>("CutoffTestLines", null, true);
			Run<CutoffTest>("CutoffTest", c => {
				c.transform.position = new Vector3(0, 1, -30);
				c.obj = Prefabs.Blank("CutoffObj", null).transform;
				c.fog = Prefabs.Blank("CutoffFog", null).transform;
			});
		});
		Test("NavTestEmit,NavTestEmblem,NavAgentDestinationTest_Target", () => {
			Run<NavTestEmit>("NavTestEmit", c => c.emit = 0.4f, true);
			Run<NavTestEmblem>("NavTestEmblem", null, true);
			Run<NavAgentDestinationTest_Target>("NavAgentDestinationTest", c => {
				c.transform.position = new Vector3(2, 0, 2);
				c.agent = Scenes.Place("NavAgent", Vector3.zero).gameObject.AddComponent<NavMeshAgent>();
				c.indicator = Scenes.Make("NavIndicator").transform;
				c.navMesh = Prefabs.Blank("NavMesh", null);
			});
		});
		// The tires stand on the bumpy road, which rises and falls under them (the body's normal is up for left
		// tires at +x).
		Test("TruckTest,TruckTestBumpyRoad", () => {
			var road = Run<TruckTestBumpyRoad>("TruckTestBumpyRoad", c => c.magnitude = 1);
			Run<TruckTest>("TruckTest", c => {
				c.spring = 0.1f; c.damping = 0.9f; c.timescale = 0.5f;
				c.tireFrontLeft = Tire("TireFL", road, 1, 1);
				c.tireFrontRight = Tire("TireFR", road, -1, 1);
				c.tireBackLeft = Tire("TireBL", road, 1, -1);
				c.tireBackRight = Tire("TireBR", road, -1, -1);
			});
		});
		Test("ModalTest,ModalTestObject,EdgeModalTest,TestHauntMouse,MouseEventTest,DialogBoxTest,TextButtonTest", ModalTest);
		Test("InteractionTest,SlopeTest,GestureTest,HotmkInternTest", InteractionTest);
		Test("DriveTestCart,DriveTestTrigger", DriveTest);
		Test("MusicControllerTest", () => Music<MusicControllerTest>("Music", new List<MusicChunk> {
			new MusicChunk { name = "hats", clip = new AudioClip("hats", 2), length = 2 },
			new MusicChunk { name = "break", clip = new AudioClip("break", 1), length = 1, endingEvent = "break-ends" },
		}));
		Test("MusicControllerJunebugTest", () => Music<MusicControllerJunebugTest>("JunebugMusic", new List<MusicChunk> {
			new MusicChunk { name = "hold", clip = new AudioClip("hold", 2), length = 2 },
			new MusicChunk { name = "verse-2", clip = new AudioClip("verse-2", 1), length = 1 },
			new MusicChunk { name = "chorus-2", clip = new AudioClip("chorus-2", 1), length = 1 },
		}));
		Test("MidiControlTest,BarTest,XanaduTesting", MidiControlTest);
		Test("MeshTrailTestSpin", MeshTrailTestSpin);
		Test("JulianFlightTest,JulianFlightTestCamera,JulianFlightTestPulse,JulianIconTestCompass", JulianFlightTest, GameStateManager.Act.ActTwo);
		EngineHost.RegisterScene("BarJunebugSongTest", () => {
			Scenes.BuildLevel("Bar", GameStateManager.Act.ActThree);
			Run<BarJunebugSongTest>("BarJunebugSongTest");
			// The song's test is over with the song: its last chorus ends the scene too, and the bar's staging quits.
			var clips = JunebugMusicController.main.musicClips;
			clips[clips.Count - 1].clipEvents.Add(new JunebugMusicClipEvent { name = "end-scene", time = 5.5f });
		});
		foreach (var name in "RiftTestActor,RiftTestActorLook,RiftTestCursor,RiftTestDialog,RiftTestDialog2,RiftTestFollow,RiftTestModal,RiftTestModalAction,RiftTestModalGlobals,RiftTestSmoothDepth".Split(','))
			EngineHost.RegisterScene(name, () => {
				Scenes.BuildLevel("LowerDepthsRift", GameStateManager.Act.TheEntertainment);
				RiftTest();
			});
	}

	static Transform Tire(string name, Component road, float x, float z)
	{
		var tire = Scenes.Place(name, new Vector3(x, 1, z));
		tire.parent = road.transform;
		return tire;
	}

	/// <summary>Registers the scene under each of the comma-separated names.</summary>
	static void Test(string names, Action contents, GameStateManager.Act act = GameStateManager.Act.ActOne)
	{
		foreach (var name in names.Split(',')) ScenesExtras.Start(name, act, contents);
	}

	/// <summary>An object holding T, its fields set by setup, then activated; blank: with the blank art.</summary>
	static T Run<T>(string name, Action<T> setup = null, bool blank = false) where T : Component
	{
		var go = blank ? Prefabs.Blank(name, null) : Scenes.Make(name);
		var c = go.AddComponent<T>();
		if (setup != null) setup(c);
		go.SetActive(true);
		return c;
	}

	static CharacterManager Character(string name, float x, float z)
	{
		var character = ScenesActOne.Character(name, name, x, 0, z);
		character.gameObject.SetActive(true);
		return character;
	}

	/// <summary>Action menus: one shown from the start with three actions, toggled by clicking its object
	/// (`click ModalTestObject`; `click MouseEventTest` logs the cursor's messages);
	/// Joseph's, whose Talk icon the haunted mouse clicks; a dialog box sized over Conway; a text button.</summary>
	static void ModalTest()
	{
		Run<EdgeModalTest>("EdgeModalTest", c => c.actor = Scenes.Place("EdgeActor", Vector3.zero));
		Run<MouseEventTest>("MouseEventTest", c => c.gameObject.AddComponent<BoxCollider>().center = new Vector3(-3, 0, 0));
		var modal = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("ActionModal"))).GetComponent<ActionModal>();
		Run<ModalTest>("ModalTest", c => c.modal = modal);
		Run<ModalTestObject>("ModalTestObject", c => c.gameObject.AddComponent<BoxCollider>().center = new Vector3(3, 0, 0)).modal = modal;
		// Conway is the player whom Joseph's trigger (behind the test menu) reaches, so Joseph's menu shows.
		var conway = Scenes.Place("Conway", Vector3.zero);
		conway.tag = "Player";
		conway.gameObject.layer = 2;
		conway.gameObject.AddComponent<BoxCollider>();
		((GameObject)UnityEngine.Object.Instantiate(Prefabs.DialogBox())).AddComponent<DialogBoxTest>();
		((GameObject)UnityEngine.Object.Instantiate(Prefabs.DialogButton())).AddComponent<TextButtonTest>();
		var actor = Scenes.Actor(Scenes.Make("Joseph"));
		actor.transform.position = new Vector3(0, 0, 4);
		actor.gameObject.layer = 2;
		Scenes.Trigger(actor.gameObject).size = new Vector3(4, 4, 10);
		var talk = actor.gameObject.AddComponent<DialogAction>();
		talk.action = "Talk";
		talk.movePlayer = false;
		talk.positionDialogInScreenSpace = true;
		talk.conversation = ScenesActTwo.Conversation("talk-to-joseph", "Joseph", "Evening.");
		actor.gameObject.SetActive(true);
		Run<TestHauntMouse>("TestHauntMouse", c => c.targetActor = actor);
	}

	/// <summary>Shannon and Conway (the console alias MoveShannonToTarget walks Shannon to her target, where she
	/// looks at Conway; Space toggles her mobility), the intern walking between two spots, gestures blending.</summary>
	static void InteractionTest()
	{
		var shannon = Character("Shannon", 0, 0);
		var conway = Character("Conway", 0, -3);
		Run<InteractionTest>("InteractionTest", c => {
			c.shannonManager = shannon;
			c.conwayManager = conway;
			c.shannonTarget = Scenes.Place("ShannonTarget", new Vector3(4, 0, 0));
			c.gameObject.AddComponent<DeveloperConsole>();
			c.gameObject.AddComponent<InteractionTestConsoleShortcuts>();
		});
		Run<SlopeTest>("SlopeTest", c => c.player = shannon);
		var intern = ScenesActOne.Character("Intern", "Intern", -4, 0, 0);
		var internTest = intern.gameObject.AddComponent<HotmkInternTest>();
		internTest.firstSpot = Scenes.Place("FirstSpot", Vector3.zero);
		internTest.secondSpot = Scenes.Place("SecondSpot", new Vector3(-4, 0, 6));
		internTest.disableEventName = "intern-stop";
		internTest.enableEventName = "intern-go";
		intern.gameObject.SetActive(true);
		var gestures = Run<CharacterGestures>("Gestures", c => {
			c.gameObject.AddComponent<Animation>();
			c.gestures = new[] { "Idle1", "Idle2", "Idle3" }.Select(n => new Gesture { name = n, mainClip = new AnimationClip { length = 2, wrapMode = WrapMode.Loop } }).ToArray();
		});
		Run<GestureTest>("GestureTest", c => c.gestures = gestures);
	}

	/// <summary>The cart drives to where the ground is clicked, the camera riding on it.</summary>
	static void DriveTest()
	{
		var cart = Scenes.Make("Cart").AddComponent<DriveTestCart>();
		cart.axleExtent = 0.5f; cart.wheelExtent = 1; cart.wheelRadius = 0.3f;
		cart.maxSteeringAngle = 30; cart.minSpeed = 0.1f; cart.maxSpeed = 3; cart.acceleration = 2;
		cart.stoppingDistance = 0.5f; cart.reverseAngle = 30; cart.reverseDistance = 3; cart.turnRadius = 2;
		cart.steeringWheelFactor = 90; cart.springFactor = 0.1f; cart.springDamping = 0.9f; cart.springTimescale = 0.5f;
		cart.suspensionFactor = 10;
		cart.body = Scenes.Make("Body", cart.gameObject).transform;
		cart.suspension = Scenes.Make("Suspension", cart.body.gameObject).transform;
		foreach (var wheel in new[] { "frontWheelLeft", "frontWheelRight", "backWheelLeft", "backWheelRight", "steeringWheel" })
			typeof(DriveTestCart).GetField(wheel).SetValue(cart, Scenes.Make(wheel, cart.gameObject).transform);
		var marker = ScenesActOne.Marker(cart.gameObject.AddComponent<NavMeshAgent>());
		cart.gameObject.SetActive(true);
		marker.gameObject.SetActive(true);
		Run<DriveTestTrigger>("Ground", c => {
			c.gameObject.layer = 13;
			c.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
			c.transform.position = new Vector3(0, -0.5f, 0);
		});
	}

	/// <summary>The music tests: each starts its conversation, whose line starts the song; the song plays its
	/// loop and chains the chunks that events queue.</summary>
	static void Music<T>(string name, List<MusicChunk> chunks) where T : Component
	{
		var go = Scenes.Make(name);
		go.AddComponent<AudioSource>();
		go.AddComponent<AudioSource>();
		var test = go.AddComponent<T>();
		typeof(T).GetField("chunks").SetValue(test, chunks);
		typeof(T).GetField("testConversation").SetValue(test, new TextAsset("<conversation><scene name=\"intro\"><line event=\"start-song\">One, two.</line></scene></conversation>"));
		go.SetActive(true);
	}

	/// <summary>The MIDI controls (on the port of the device the host lists) driving the shader globals,
	/// the Xanadu display's ghosting and noise, a scaled object and the camera.</summary>
	static void MidiControlTest()
	{
		Run<MidiControl>("_Midi", c => {
			c.portName = Commands.midiDevice.Name;
			c.maxControls = 8;
			c.resolution = 127;
			c.smoothing = 0.1f;
			c.gameObject.AddComponent<MidiControlShaderGlobals>();
		});
		Run<XanaduDisplay>("_XanaduDisplay", c => {
			c.gameObject.AddComponent<XanaduNoise>().vectorTransform = c.transform;
			c.gameObject.AddComponent<XanaduTesting>();
		});
		Run<MidiControlTest>("_MidiControlTest", c => c.obj = c.transform);
		// The bar's camera sweeps from -10 to 10 every ten seconds, unless control 0 holds it.
		Run<BarTest>("_BarTest", c => c.speed = 0.1f);
	}

	/// <summary>A mesh trail spinning in place under its trail root.</summary>
	static void MeshTrailTestSpin()
	{
		var trailRoot = Scenes.Make("TrailRoot").AddComponent<MeshTrailManager>();
		trailRoot.motionPoints = new[] { trailRoot.transform };
		trailRoot.motionRange = new Vector2(0, 1);
		var trailObject = Prefabs.Blank("Trail", trailRoot.gameObject);
		var trail = trailObject.AddComponent<MeshTrail>();
		trail.frameCount = 4;
		trail.fadePropertyName = "_Fade";
		trail.fadeMultiplier = 1;
		trailObject.AddComponent<MeshTrailTestSpin>().eulerSpin = new Vector3(0, 90, 0);
		Prefabs.Blank("TrailProxy", trailObject).AddComponent<VisibilityProxy>().parent = trailObject;
		trailRoot.gameObject.SetActive(true);
	}

	/// <summary>The flight prototype: the flyer circles where the ground is clicked, the marker shows there, the
	/// pulse follows under the flyer, and the camera (high above, looking down) follows it with the compass.</summary>
	static void JulianFlightTest()
	{
		var ground = Scenes.Make("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 0.02f, 200);
		var target = Scenes.Place("Target", Vector3.zero);
		var julian = Run<JulianFlightTest>("Julian", c => {
			c.gameObject.layer = 2;
			c.target = target;
			c.groundSpeed = 6; c.angularSpeed = 90; c.elevationSpeed = 2; c.orbitRadius = 4;
			c.smoothTime = 0.5f; c.rollMultiplier = 1; c.elevationRange = new Vector2(2, 6);
		});
		var marker = Run<JulianFlightTestMarker>("Marker", c => {
			c.julian = julian;
			c.scaleFactor = 1;
			c.lines = Prefabs.Blank("Lines", c.gameObject).transform;
		});
		var trigger = ground.AddComponent<JulianFlightTestTrigger>();
		trigger.target = target;
		trigger.marker = marker;
		ground.SetActive(true);
		Run<JulianFlightTestPulse>("Pulse", c => {
			c.julian = julian.transform;
			c.pulse = Prefabs.Blank("PulseRing", c.gameObject).transform;
			c.timeScale = 1;
		});
		Run<JulianFlightTestCamera>("CameraRoot", c => {
			c.julian = julian;
			c.pivot = Scenes.Make("Pivot", c.gameObject).transform;
			c.camera_ = Camera.main.transform;
			c.camera_.parent = c.pivot;
			c.camera_.localPosition = new Vector3(0, 60, -10);
			c.camera_.localEulerAngles = new Vector3(80, 0, 0);
			c.compass = Prefabs.Blank("Compass", c.camera_.gameObject).transform;
			c.compass.gameObject.AddComponent<JulianIconTestCompass>().screenSpace = true;
			c.pivotMultiplier = 10;
			c.rollMultiplier = 1;
		});
	}

	/// <summary>The VR act with the rift test pieces: the frustum on the sightline, the test cursor, a lamp
	/// whose modal shows its Look action in view, and the followers and dialogs that track it.</summary>
	static void RiftTest()
	{
		var sightline = GameObject.Find("Sightline");
		var frustum = Scenes.Make("Frustum", sightline);
		frustum.tag = "RiftFrustum";
		frustum.layer = 2;
		frustum.transform.localPosition = new Vector3(0, 0, 25);
		frustum.AddComponent<BoxCollider>().isTrigger = true;
		frustum.AddComponent<RiftFrustum>();
		Run<RiftTestCursor>("RiftTestCursor", c => c.baseAlpha = 1, true);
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
		lamp.AddComponent<RiftTestActor>().modal = modal;
		lamp.AddComponent<RiftTestActorLook>();
		lamp.AddComponent<RiftWidget>().faceCamera = true;
		lamp.SetActive(true);

		Run<RiftTestFollow>("RiftTestFollow", c => { c.follow = sightline.transform; c.offset = Vector3.up; });
		Run<RiftTestSmoothDepth>("RiftTestSmoothDepth", c => { c.smoothing = 0.1f; c.depthMultiplier = 1; });
		Run<RiftTestDialog>("RiftTestDialog", c => { c.target = lamp.transform; c.text = Scenes.Make("Text").transform; c.fill = Scenes.Make("Fill").transform; c.fillDistance = 1; });
		Run<RiftTestDialog2>("RiftTestDialog2", c => { c.target = lamp.transform; c.distance = 0.5f; });
	}
}
