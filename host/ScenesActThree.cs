// What the ActThree levels hold beyond the managers (Scenes.cs): their staging scripts, built as the scene
// would hold them (a level's console: ScenesExtras.cs).
using UnityEngine;

public static partial class ScenesActThree
{
	public static void Register()
	{
		Scenes.LevelContents["LysettesKitchen"] = () => LysettesKitchen();
		Scenes.LevelContents["Hotmk"] = () => Hotmk();
		Scenes.LevelContents["Breakdown"] = () => Breakdown();
		Scenes.LevelContents["Bar"] = () => Bar();
		Scenes.LevelContents["Distillery"] = () => Distillery();
	}

	static Transform Part(string name, GameObject parent)
	{
		return Prefabs.Blank(name, parent).transform;
	}

	static Light Lamp(string name, GameObject parent, float intensity)
	{
		var light = Scenes.Make(name, parent).AddComponent<Light>();
		light.intensity = intensity;
		return light;
	}

	/// <summary>The kitchen: the memory camera and the overview camera, the lights and glows the staging fades,
	/// and Lysette, who turns to Conway when her dialog starts.</summary>
	public static LysettesKitchenStaging LysettesKitchen()
	{
		var root = Scenes.Make("LysettesKitchen");
		var staging = Scenes.Make("_Staging", root).AddComponent<LysettesKitchenStaging>();
		staging.mainCamera = Camera.main;
		// Both cameras are tagged MainCamera, so Camera.main is whichever of them the staging has enabled.
		var overview = Scenes.Make("OverviewCamera", root);
		overview.tag = "MainCamera";
		staging.overviewCamera = overview.AddComponent<Camera>();
		staging.mainLight = Lamp("MainLight", root, 1f);
		staging.windowLight = Lamp("WindowLight", root, 0.8f);
		staging.ghostLight = Lamp("GhostLight", root, 0.6f);
		staging.ghostLightOverview = Lamp("GhostLightOverview", root, 0f);
		staging.overviewLight1 = Lamp("OverviewLight1", root, 0.75f);
		staging.overviewLight2 = Lamp("OverviewLight2", root, 0f);
		staging.outside = Scenes.Make("Outside", root).transform;
		staging.windowGlow = Part("WindowGlow", root);
		staging.windowLightTransform = staging.windowLight.transform;
		staging.coffeeVapor1 = Part("CoffeeVapor1", root);
		staging.coffeeVapor2 = Part("CoffeeVapor2", root);
		staging.skeletonGlow = Part("SkeletonGlow", root);
		staging.skeletonGlowOverview = Part("SkeletonGlowOverview", root);
		staging.windowLightEndColor = new Color(0.2f, 0.2f, 0.4f, 1f);
		var conway = Scenes.Make("Conway", root);
		conway.transform.position = new Vector3(2f, 0f, 0f);
		foreach (var clip in new[] { "wind-compressed", "daytime-ambience" })
			AudioEventManager.main.clips.Add(new AudioClip(clip, 10f));
		var lysette = Scenes.Make("Lysette", root).AddComponent<LysettesKitchenLysette>();
		lysette.conway = conway.transform;
		Talk(lysette.gameObject, "start-lysette-dialog", KitchenMemoryConversation);
		Talk(Scenes.Make("Truman", root), "start-overview-dialog", KitchenOverviewConversation);
		// The overview's conversation ends the scene: the truck leaves the kitchen for the road map.
		var exit = Scenes.Make("Exit", root);
		Scenes.Actor(exit).suppress = true;
		var leave = exit.AddComponent<SwitchToOverworldAction>();
		leave.action = "Leave";
		leave.movePlayer = false;
		leave.currentOverworldLocationName = "LysettesKitchen";
		var trigger = exit.AddComponent<TriggerActorAction>();
		trigger.eventName = "leave-kitchen";
		trigger.actionName = "Leave";
		trigger.condition = "";
		root.SetActive(true);
		return staging;
	}

	public const string KitchenMemoryConversation = "<conversation endingEvent=\"switch-to-truman\"><scene name=\"intro\">" +
		"<setGameVar name=\"act-three-started\" value=\"true\"/><line speaker=\"Lysette\" pause=\"false\">Coffee's on.</line><option goto=\"end\">Thank you.</option></scene></conversation>";
	public const string KitchenOverviewConversation = "<conversation endingEvent=\"leave-kitchen\"><scene name=\"intro\">" +
		"<line speaker=\"Truman\" pause=\"false\">The rain's letting up.</line><option goto=\"end\">So it is.</option></scene></conversation>";

	/// <summary>A speaker whose conversation an event of the staging starts, in screen space.</summary>
	static DialogAction Talk(GameObject go, string startEvent, string conversation)
	{
		Scenes.Actor(go, go.name).suppress = true;
		var talk = go.AddComponent<DialogAction>();
		talk.action = "Talk";
		talk.movePlayer = false;
		talk.positionDialogInScreenSpace = true;
		talk.conversation = new TextAsset(conversation) { name = go.name };
		var trigger = go.AddComponent<TriggerActorAction>();
		trigger.eventName = startEvent;
		trigger.actionName = "Talk";
		trigger.condition = "";
		return talk;
	}

	/// <summary>The click-to-move marker: stake and ring children, its clips and a collider.</summary>
	public static Marker Marker(GameObject parent, NavMeshAgent follower)
	{
		var go = Scenes.Make("Marker");
		go.layer = 2;
		Scenes.Anim(go, 1f, "Marker", "MarkerHit");
		Scenes.Trigger(go);
		Scenes.Make("StakeHalo", go);
		Part("Ring", go);
		var marker = go.AddComponent<Marker>();
		marker.follower = follower;
		go.transform.parent = parent.transform;
		go.SetActive(true);
		return marker;
	}

	/// <summary>A walking character: its agent, its idle, walk and run clips and platform movement, manager, follower and companion, and a collider to be
	/// found in trigger zones.</summary>
	public static CharacterManager Character(string name, GameObject parent, Vector3 position, params string[] moreClips)
	{
		var go = Scenes.Make(name);
		go.transform.position = position;
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<BoxCollider>();
		var clips = Scenes.Anim(go, 1f, "Idle", "Walk", "Run");
		foreach (var clip in moreClips) clips.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		go.AddComponent<CharacterPlatformMovement>();
		go.AddComponent<CharacterPointOfInterest>();
		go.AddComponent<CharacterFollower>();
		var manager = go.AddComponent<CharacterManager>();
		go.AddComponent<CharacterCompanion>();
		go.transform.parent = parent.transform;
		go.SetActive(true);
		return manager;
	}

	static System.Collections.Generic.List<Transform> Spots(string name, GameObject parent, Vector3 at)
	{
		var spots = new System.Collections.Generic.List<Transform>();
		for (int i = 0; i < 3; i++)
		{
			var spot = Scenes.Make(name + i, parent).transform;
			spot.position = at + Vector3.right * 2f * i;
			spots.Add(spot);
		}
		return spots;
	}

	/// <summary>The mountain: the orbiting camera, Conway and Shannon placed by the entry variables, the
	/// gate, the music, the PDP and the warp back to the distillery.</summary>
	public static HotmkCharacterPositioner Hotmk()
	{
		var root = Scenes.Make("Hotmk");
		var conway = Character("Conway", root, Vector3.zero);
		conway.tag = "Player";
		var shannon = Character("Shannon", root, Vector3.right);
		var junebug = Character("Junebug", root, -Vector3.right);
		Marker(root, conway.agent);

		// The camera on its rig in the middle of the mountain: the orbit turns about it, the tilt leans it, and
		// the camera stands back on the tilt.
		var rig = Scenes.Make("HotmkCamera", root);
		rig.transform.position = new Vector3(0f, -6f, 0f);
		var camera = rig.AddComponent<HotmkCamera>();
		camera.player = conway;
		var orbit = Scenes.Make("Orbit", rig);
		camera.orbitTransform = orbit.transform;
		camera.cameraTransform = Camera.main.transform;
		camera.orbitImmediateTransform = Scenes.Make("OrbitImmediate", rig).transform;
		// The orbit leans back so that the tilt raises the camera above the mountain.
		var lean = Scenes.Make("Lean", orbit);
		lean.transform.localEulerAngles = new Vector3(-80f, 0f, 0f);
		camera.tiltTransform = Scenes.Make("Tilt", lean).transform;
		Camera.main.transform.parent = camera.tiltTransform;
		foreach (var part in new[] { orbit.transform, lean.transform, camera.tiltTransform }) part.localPosition = Vector3.zero;
		camera.orbitHintLeft = Scenes.Make("OrbitHintLeft", root);
		camera.orbitHintRight = Scenes.Make("OrbitHintRight", root);
		camera.panSmoothing = camera.orbitSmoothing = camera.orbitFactorSmoothing = camera.fovSmoothing = 0.5f;
		camera.panMaxSpeed = camera.orbitMaxSpeed = camera.orbitFactorMaxSpeed = camera.fovMaxSpeed = 10f;

		var positioner = Scenes.Make("_Positioner", root).AddComponent<HotmkCharacterPositioner>();
		positioner.conwayLeaderParty = new System.Collections.Generic.List<CharacterManager> { conway, shannon, junebug };
		positioner.shannonLeaderParty = new System.Collections.Generic.List<CharacterManager> { shannon, conway, junebug };
		positioner.brokenBridge = Spots("BrokenBridge", root, new Vector3(0f, 0f, -14f));
		positioner.fixedBridge = Spots("FixedBridge", root, new Vector3(0f, -20f, 0f));
		positioner.donald = Spots("Donald", root, new Vector3(10f, -30f, 5f));
		positioner.xanadu = Spots("Xanadu", root, new Vector3(-10f, -50f, 11f));
		positioner.xanaduEnding = Spots("XanaduEnding", root, new Vector3(-12f, -50f, 15f));

		var gate = Scenes.Make("Gates", root);
		gate.transform.position = new Vector3(0f, -10f, 0f);
		gate.layer = 2;
		var gateZone = Scenes.Trigger(gate);
		gateZone.size = new Vector3(4f, 4f, 4f);
		var gates = gate.AddComponent<HotmkGates>();
		gates.door = Scenes.Make("Door", gate).transform;
		gates.doorLeft = Scenes.Make("DoorLeft", gate).transform;
		gates.doorRight = Scenes.Make("DoorRight", gate).transform;
		gates.doorLeftAngle = 90f;
		gates.doorRightAngle = -90f;
		// The ground: from the broken bridge down to the gate; past the gate, Donald's ledge and the summit. A party
		// that enters there (back from the distillery or the computer) walks on the ledges' own ground, which
		// lies on the gate's.
		gates.fromOpeningTrigger = Ground("FromOpening", root, new Vector3(0f, 0f, -13f), new Vector2(12f, 10f), new Vector3(0f, -10f, 0f), new Vector2(10f, 8f));
		gates.fromGateTrigger = Ground("FromGate", root, new Vector3(11f, -30f, 4f), new Vector2(10f, 12f), new Vector3(-11f, -50f, 12f), new Vector2(10f, 12f));
		Ground("Ledges", root, new Vector3(11f, -29.95f, 4f), new Vector2(10f, 12f), new Vector3(-11f, -49.95f, 12f), new Vector2(10f, 12f))
			.gameObject.AddComponent<ConditionalObject>().condition = "hotmk-entry-point=donald|hotmk-entry-point=xanadu";
		gates.gateHint = Scenes.Make("GateHint", root).AddComponent<BoxCollider>();

		var band = gate.AddComponent<AudioSource>();
		band.clip = new AudioClip("band", 200f);
		band.volume = 0f;
		gate.AddComponent<HotmkGateMusicTrigger>();
		// The band walks in past the gate when its music starts, stops in the middle till it ends and walks
		// on out; it is there only until it has played. The party turns to it while it plays.
		var ramblers = Scenes.Make("BedquiltRamblers", root);
		ramblers.transform.position = new Vector3(0f, -10f, 4f);
		ramblers.AddComponent<ConditionalObject>().condition = "!hotmk-band-appeared";
		var walk = Scenes.Anim(ramblers, 20f, "HotmkBedquiltRamblers");
		walk.playAutomatically = false;
		var walkClip = walk["HotmkBedquiltRamblers"].clip;
		walkClip.SetCurve("Band", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, -8f, 20f, 8f));
		foreach (var axis in new[] { "y", "z" }) walkClip.SetCurve("Band", typeof(Transform), "localPosition." + axis, AnimationCurve.Linear(0f, 0f, 20f, 0f));
		walkClip.AddEvent(new AnimationEvent { functionName = "OnReachedCenter", time = 10f });
		var bandMembers = ramblers.AddComponent<HotmkBedquiltRamblers>();
		bandMembers.speed = 1f;
		bandMembers.band = Scenes.Make("Band", ramblers).transform;
		bandMembers.ceilingBacklight = Prefabs.Blank("CeilingBacklight", ramblers).transform;
		foreach (var member in new[] { conway, shannon })
			member.gameObject.AddComponent<CharacterEventListener>().responses = new[] {
				new CharacterEventResponse { eventName = "band-start", type = CharacterEventResponseType.LookAt, target = bandMembers.band.gameObject },
				new CharacterEventResponse { eventName = "band-end", type = CharacterEventResponseType.ClearLook } };

		foreach (var clip in new[] { "hotmk-climb", "hotmk-donald", "hotmk-summit" })
			AudioEventManager.main.clips.Add(new AudioClip(clip, 60f));
		// The cues lie on the ways between the places.
		MusicCue("MusicCueClimb", root, new Vector3(0f, -5f, -7f), "hotmk-climb", false);
		MusicCue("MusicCueDonald", root, new Vector3(5f, -20f, 2f), "hotmk-donald", false);
		MusicCue("MusicCueSummit", root, new Vector3(0f, -40f, 8f), "hotmk-summit", true);
		Talker("GateBell", root, new Vector3(2f, -10f, -1f), "Gate", "Knock", HotmkGateConversation);
		var donald = Talker("Donald", root, new Vector3(12f, -30f, 7f), "Donald", "Talk", HotmkDonaldConversation).gameObject;
		// The PDP at the summit: using it leads into the computer.
		var pdp = Talker("PDP", root, new Vector3(-12f, -50f, 13f), "PDP", "Use", HotmkPdpConversation).gameObject;
		Scenes.Make("_Music", root).AddComponent<HotmkMusic>();
		Scenes.Make("_UsePdp", root).AddComponent<HotmkUsePdp>();
		Scenes.Make("_WarpToDistillery", root).AddComponent<HotmkWarpToDistillery>();
		HotmkParts(root, conway, shannon, junebug, camera, donald, pdp);
		root.SetActive(true);
		return positioner;
	}

	/// <summary>The mountain's staging: the truck and the bike parked on the highway by the broken bridge (turned
	/// to the side the player is on), the bridge seen from that side, the lookout at the top where the camera
	/// orbits, the boardwalk by Donald's ledge that becomes the entry point, the fire and the lighting that
	/// follow the camera down, Lula and the intern by Donald, Johnny with Junebug's walk to him, the ending's looks, and the PDP's reel.</summary>
	static void HotmkParts(GameObject root, CharacterManager conway, CharacterManager shannon, CharacterManager junebug, HotmkCamera camera, GameObject donaldGo, GameObject pdp)
	{
		var truck = Spot("TruckParking", root, new Vector3(-4f, 0f, -16f));
		var hazards = Part("Hazards", truck.gameObject);
		var parked = Scenes.Make("Truck", truck.gameObject).AddComponent<HotmkTruck>();
		parked.body = Part("Body", parked.gameObject);
		parked.hazards = hazards;
		var bike = Scenes.Make("Motorcycle", Spot("BikeParking", root, new Vector3(-6f, 0f, -16f)).gameObject).AddComponent<HotmkMotorcycle>();
		bike.body = Part("Body", bike.gameObject);
		var highway = Scenes.Make("Highway", root).AddComponent<HotmkHighway>();
		highway.bridgeFront = Part("BridgeFront", highway.gameObject);
		highway.bridgeBack = Part("BridgeBack", highway.gameObject);

		var lookout = Scenes.Make("Lookout", root);
		lookout.transform.position = new Vector3(0f, 0.5f, -17.5f);
		lookout.layer = 2;
		Scenes.Trigger(lookout).size = new Vector3(12f, 2f, 1f);
		lookout.AddComponent<HotmkOrbitBoundary>().party = new System.Collections.Generic.List<CharacterManager> { conway, shannon, junebug };
		var boardwalk = Scenes.Make("Boardwalk", root);
		boardwalk.transform.position = new Vector3(11f, -29f, 4f);
		boardwalk.layer = 2;
		Scenes.Trigger(boardwalk).size = new Vector3(10f, 2f, 12f);
		boardwalk.AddComponent<HotmkSetSavedPositionToBoardwalk>();

		var fire = Scenes.Make("Fire", root).AddComponent<HotmkFire>();
		fire.transform.position = new Vector3(9f, -30f, 6.5f);
		fire.lightSourceSpeed = fire.glowSpeed = 2f;
		fire.lightSourceAmplitude = 0.2f;
		fire.glowAmplitude = 0.5f;
		fire.fireLightAmplitude = 0.3f;
		fire.smokeRotateSpeed = 10f;
		fire.shadowLightSource = Scenes.Make("ShadowLightSource", fire.gameObject).transform;
		fire.glow = Part("Glow", fire.gameObject);
		fire.fireLight = Lamp("FireLight", fire.gameObject, 1f);
		fire.smoke = Part("Smoke", fire.gameObject);
		var lighting = Scenes.Make("_Lighting", root).AddComponent<HotmkLighting>();
		lighting.ambientLight = Lamp("AmbientLight", root, 0.4f);
		lighting.fireLight = fire.fireLight;
		lighting.playerGlowNear = 10f;
		lighting.playerGlowFar = 30f;
		lighting.player = conway.transform;
		lighting.playerGlow = Part("PlayerGlow", camera.orbitTransform.gameObject);
		lighting.ceiling = Part("Ceiling", root);
		lighting.drips = Part("Drips", root);
		lighting.ambientGlow = Part("AmbientGlow", root);

		// Lula by the fire (her talk with Donald turns the party's looks), and the intern, whose actor stands
		// before him toward the camera.
		var lula = Talker("Lula", root, new Vector3(7f, -30f, 9.5f), "Lula", "Talk", HotmkEndingConversation).gameObject;
		var lulaLook = lula.AddComponent<CharacterPointOfInterest>();
		lulaLook.head = Spot("Head", lula, lula.transform.position + Vector3.up * 1.6f);
		lulaLook.manual = true;
		var intern = Spot("Intern", root, new Vector3(10f, -30f, 2f));
		var internActor = Scenes.Make("InternActor", root);
		internActor.transform.position = intern.position;
		internActor.layer = 2;
		internActor.AddComponent<SphereCollider>().isTrigger = true;
		Scenes.Actor(internActor, "Intern");
		internActor.AddComponent<HotmkInternActorFollower>().target = intern;

		var blocking = Scenes.Make("_JunebugAndJohnny", root).AddComponent<HotmkJunebugAndJohnnyBlocking>();
		blocking.junebug = junebug;
		blocking.johnnyBeginningStand = Spot("JohnnyBeginningStand", root, new Vector3(15f, -30f, 8.5f));
		// After the ending's talk with Lula and Donald, Junebug's walk to Johnny ends on his other side, by the fire.
		blocking.johnnyEndingStand = Spot("JohnnyEndingStand", root, new Vector3(14f, -30f, 9.8f));
		Talker("Johnny", root, new Vector3(16.2f, -30f, 9.5f), "Johnny", "Talk", HotmkJohnnyConversation);

		var ending = Scenes.Make("_Ending", root).AddComponent<HotmkEnding>();
		ending.poiLula = lulaLook.head;
		ending.poiDonald = Spot("Head", donaldGo, donaldGo.transform.position + Vector3.up * 1.6f);
		ending.poiMiddle = Spot("PoiMiddle", root, new Vector3(10f, -29f, 4f));
		ending.poiFloor = Spot("PoiFloor", root, new Vector3(10f, -30f, 2f));
		var donald = donaldGo.AddComponent<CharacterPointOfInterest>();
		donald.head = ending.poiDonald;
		donald.manual = true;
		ending.donald = donald;
		ending.lula = lulaLook;
		ending.party = new[] { conway, shannon, junebug };
		ending.conway = conway;
		ending.shannon = shannon;
		ending.junebug = junebug;

		Scenes.Make("Reel", pdp).AddComponent<HotmkSpin>().eulerSpin = new Vector3(0f, 0f, 90f);
	}

	public const string HotmkEndingConversation = "<conversation endingEvent=\"nobody-speaking,hotmk-ending-ended\"><scene name=\"intro\" nextScene=\"end\">" +
		"<triggerEvent name=\"hotmk-ending-started\"/><setGameVar name=\"hotmk-talked-to-donald-and-lula-after-xanadu\" value=\"true\"/><line speaker=\"Lula\" pause=\"false\" event=\"lula-speaking\">You came back down.</line>" +
		"<line speaker=\"Donald\" pause=\"false\" event=\"donald-speaking\">They always do.</line><line speaker=\"Conway\" pause=\"false\" event=\"conway-looks-floor\">I suppose.</line>" +
		"<line speaker=\"Shannon\" pause=\"false\" event=\"shannon-looks-conway\">Conway?</line><line speaker=\"Conway\" pause=\"false\" event=\"party-speaking\">Let's go.</line></scene></conversation>";
	public const string HotmkJohnnyConversation = "<conversation endingEvent=\"end-junebug-johnny-conversation\"><scene name=\"intro\" nextScene=\"end\">" +
		"<triggerEvent name=\"junebug-walk-to-johnny-beginning\" condition=\"!hotmk-talked-to-donald-and-lula-after-xanadu\"/>" +
		"<triggerEvent name=\"junebug-walk-to-johnny-ending\" condition=\"hotmk-talked-to-donald-and-lula-after-xanadu\"/><line speaker=\"Johnny\">Junebug, come see this.</line></scene></conversation>";

	public const string HotmkGateConversation = "<conversation><scene name=\"intro\" nextScene=\"end\"><triggerEvent name=\"unlock-gate\"/>" +
		"<line speaker=\"Conway\">The gate swings open.</line></scene></conversation>";
	public const string HotmkDonaldConversation = "<conversation><scene name=\"intro\"><setGameVar name=\"hotmk-met-donald\" value=\"true\"/>" +
		"<line speaker=\"Donald\" pause=\"false\">The computer's up at the summit.</line><option goto=\"end\">We'll go up.</option>" +
		"<option goto=\"end\" event=\"warp-to-distillery\">Take us back to the distillery.</option></scene></conversation>";
	public const string HotmkPdpConversation = "<conversation><scene name=\"intro\" nextScene=\"end\"><triggerEvent name=\"use-pdp\"/>" +
		"<line speaker=\"Conway\">The screen flickers on.</line></scene></conversation>";

	/// <summary>Walkable ground: a MarkerTrigger on two boxes, each with its top at a point and its width and depth.</summary>
	static MarkerTrigger Ground(string name, GameObject parent, Vector3 top1, Vector2 size1, Vector3 top2, Vector2 size2)
	{
		var go = Scenes.Make(name, parent);
		foreach (var box in new[] { new { top = top1, size = size1 }, new { top = top2, size = size2 } })
		{
			var c = go.AddComponent<BoxCollider>();
			c.size = new Vector3(box.size.x, 1f, box.size.y);
			c.center = box.top - Vector3.up * 0.5f;
		}
		return go.AddComponent<MarkerTrigger>();
	}

	/// <summary>A zone on the path whose music cue the player starts by walking in.</summary>
	public static HotmkMusicCue MusicCue(string name, GameObject parent, Vector3 position, string clip, bool end)
	{
		var zone = Scenes.Make(name, parent);
		zone.transform.position = position;
		zone.layer = 2;
		var box = Scenes.Trigger(zone);
		box.size = new Vector3(4f, 4f, 4f);
		var cue = zone.AddComponent<HotmkMusicCue>();
		cue.clipName = clip;
		cue.end = end;
		return cue;
	}

	/// <summary>A detail of the bike, seen from its sides: a look at it tells of it.</summary>
	static void Detail(GameObject go, string label)
	{
		go.layer = 2;
		Scenes.Trigger(go).size = new Vector3(10f, 3f, 10f);
		Scenes.Actor(go, label);
		Do<DialogAction>("Look", go).conversation = new TextAsset("<conversation><scene name=\"intro\" nextScene=\"end\"><line speaker=\"Conway\">The " +
			label.ToLower() + " looks fine from here.</line></scene></conversation>") { name = label };
	}

	static BreakdownBikeDetailActorAngleRange Range(Transform follow, float min, float max)
	{
		return new BreakdownBikeDetailActorAngleRange { followTransform = follow, minAngle = min, maxAngle = max };
	}

	/// <summary>The bike as the bike camera sees it, facing +z: solid and see-through spokes and the blur disc that
	/// the spoke-blur handle of its clip swaps between, and the glare of its headlight.</summary>
	public static Motorcycle Motorcycle(GameObject parent, Transform camera)
	{
		var go = Scenes.Make("Motorcycle");
		var bike = go.AddComponent<Motorcycle>();
		bike.spokesSolid = new[] { Part("SpokesFront", go), Part("SpokesBack", go) };
		bike.spokesTransparent = new[] { Part("SpokesFrontTransparent", go), Part("SpokesBackTransparent", go) };
		foreach (var spoke in bike.spokesTransparent) spoke.renderer.enabled = false;
		bike.blur = Part("SpokeBlur", go);
		bike.blur.renderer.enabled = false;
		bike.spokeBlurHandle = Scenes.Make("SpokeBlurHandle", go).transform;
		bike.glare = Part("Glare", go);
		bike.headlight = Scenes.Make("Headlight", go).transform;
		bike.headlight.localPosition = new Vector3(0f, 1f, 1.2f);
		bike.currentCamera = camera;
		// Close up it rides on: its wheels' blur discs turn, it drifts back and forth along the road, the
		// road's glare shows from behind, and its bumps (its clip's events) sound while the bike camera shows it.
		var closeup = go.AddComponent<BreakdownBikeCloseup>();
		closeup.spokeBlurSpeed = 720f;
		closeup.blurFrontWheel = Scenes.Make("BlurFrontWheel", go).transform;
		closeup.blurBackWheel = Scenes.Make("BlurBackWheel", go).transform;
		closeup.blurSidecarWheel = Scenes.Make("BlurSidecarWheel", go).transform;
		closeup.glare = Part("RoadGlare", go);
		closeup.currentCamera = camera;
		closeup.root = go.transform;
		var bumps = go.AddComponent<BreakdownBikeBumpSounds>();
		bumps.bumpOne = new AudioClip("bike-bump-front", 0.3f);
		bumps.bumpTwo = new AudioClip("bike-bump-rear", 0.3f);
		var ride = Scenes.Anim(go, 3f, "BreakdownBikeRide");
		ride.wrapMode = WrapMode.Loop;
		ride["BreakdownBikeRide"].clip.AddEvent(new AnimationEvent { functionName = "OnBump", time = 1.5f });
		// Its body, which the debris on the road meets.
		go.layer = 2;
		var body = go.AddComponent<BoxCollider>();
		body.size = new Vector3(1.2f, 1.5f, 2.5f);
		body.center = new Vector3(0f, 0.75f, 0f);
		go.transform.parent = parent.transform;
		go.SetActive(true);
		return bike;
	}

	/// <summary>The breakdown: the tree camera (the main one) and the bike camera on the spinning origin, the
	/// bike with Junebug in its seat and the hound, the motorcycle as the bike camera sees it, and the bike's details,
	/// each shown from its side.</summary>
	public static Breakdown Breakdown()
	{
		var root = Scenes.Make("Breakdown");
		var origin = Scenes.Make("BikeCameraOrigin");
		Scenes.Anim(origin, 1f, "BreakdownSpin");
		origin.AddComponent<BreakdownSpinClip>();
		origin.AddComponent<BreakdownBikeCameraOrigin>();
		var arm = Scenes.Make("BikeCameraArm", origin);
		var bikeCamera = Scenes.Make("BikeCamera", arm);
		bikeCamera.tag = "MainCamera";
		bikeCamera.transform.localPosition = new Vector3(0f, 1.5f, -6f);
		bikeCamera.AddComponent<Camera>();
		bikeCamera.AddComponent<CameraFader>();
		origin.transform.parent = root.transform;
		origin.SetActive(true);

		var breakdown = Scenes.Make("_Breakdown", root).AddComponent<Breakdown>();
		breakdown.mainCamera = Camera.main;
		breakdown.bikeCamera = bikeCamera.GetComponent<Camera>();

		var rig = Scenes.Make("BikeRig", root);
		Scenes.Anim(rig, 10f, "BreakdownDriveBy", "BreakdownPullUp");
		var bikeObject = Scenes.Make("Bike", rig);
		var bike = bikeObject.AddComponent<BreakdownBike>();
		bike.body = Scenes.Make("Body", bikeObject).transform;
		var seat = Scenes.Make("Seat", bikeObject).transform;
		seat.localPosition = new Vector3(0f, 1f, 0f);
		bike.hound = Character("Hound", root, new Vector3(5f, 0f, 0f));
		bike.houndStand = Scenes.Make("HoundStand", root).transform;
		bike.houndStandJohnny = Scenes.Make("HoundStandJohnny", root).transform;
		var junebug = Scenes.Make("Junebug");
		junebug.AddComponent<NavMeshAgent>();
		junebug.AddComponent<BreakdownJunebug>().seat = seat;
		junebug.transform.parent = root.transform;
		junebug.SetActive(true);

		Motorcycle(root, bikeCamera.transform);
		// Debris on the road just ahead of the bike's front as it stands at load; the close-up's drift brings the
		// bike forward onto it some 20 s in, and it kicks it aside.
		var debris = Scenes.Make("Debris");
		debris.transform.position = new Vector3(0.4f, 0.2f, 1.9f);
		debris.layer = 2;
		Scenes.Trigger(debris).size = new Vector3(0.5f, 0.5f, 0.5f);
		var debrisClip = Scenes.Anim(debris, 2f, "BreakdownDebris");
		debrisClip.playAutomatically = false;
		debrisClip["BreakdownDebris"].wrapMode = WrapMode.ClampForever;
		Part("Can", Scenes.Make("Object", debris));
		var kicked = debris.AddComponent<BreakdownDebris>();
		kicked.transformDebris = true;
		kicked.finalOffset = new Vector3(1f, 0f, -0.5f);
		kicked.finalEulers = new Vector3(0f, 90f, 90f);
		debris.transform.parent = root.transform;
		debris.SetActive(true);

		// Conway waits under the tree by the bike; the bike's menu turns the bike camera to each side.
		var conway = Character("Conway", root, new Vector3(0f, 0f, -3f));
		conway.tag = "Player";
		conway.gameObject.layer = 2;
		Marker(root, conway.GetComponent<NavMeshAgent>());
		Floor("Ground", root, Vector3.zero, 30f, 30f);
		// The bike's menu stands above the bike, clear of the ground, the hound and the details' menus in each
		// view; its trigger reaches down to Conway under the tree.
		var view = Scenes.Make("BikeView", root);
		view.transform.position = new Vector3(0f, 2.5f, 0f);
		view.layer = 2;
		var viewZone = Scenes.Trigger(view);
		viewZone.size = new Vector3(10f, 3f, 10f);
		viewZone.center = new Vector3(0f, -2.5f, -3f);
		Scenes.Actor(view, "Bike");
		foreach (var turn in new[] { new[] { "Front", "front" }, new[] { "Back", "back" }, new[] { "Junebug's side", "junebug" }, new[] { "Johnny's side", "johnny" } })
			Do<BreakdownBikeCameraTurnAction>(turn[0], view).side = turn[1];

		// The truck under the tree, in sight of every view, leaves for the road map (which has no title card, so
		// no conversation's travel leads there), where it stands where it broke down; leaving completes the breakdown.
		var truck = Scenes.Make("Truck", root);
		truck.transform.position = new Vector3(-2.5f, 0f, -2f);
		truck.layer = 2;
		Scenes.Trigger(truck).size = new Vector3(3f, 3f, 3f);
		Scenes.Actor(truck, "Truck");
		var leave = Do<SwitchToOverworldAction>("Leave", truck);
		leave.currentOverworldLocationName = "breakdown";
		leave.leavingAreaFlagName = "breakdown-completed";

		var details = Scenes.Make("Details", root);
		foreach (var side in new[] { new { name = "Headlight", at = new Vector3(0f, 1f, 1.5f) }, new { name = "Sidecar", at = new Vector3(1.5f, 0.5f, 0f) }, new { name = "Exhaust", at = new Vector3(-1.5f, 0.5f, -1f) } })
			Scenes.Make(side.name, details).transform.position = side.at;
		var front = Scenes.Make("FrontDetail", details);
		Detail(front, "Headlight");
		front.AddComponent<BreakdownBikeDetailActor>().actorAngleRanges = new[] {
			Range(details.transform.Find("Headlight"), 135f, 225f) };
		var side2 = Scenes.Make("SideDetail", details);
		Detail(side2, "Sidecar");
		side2.AddComponent<BreakdownBikeDetailActor>().actorAngleRanges = new[] {
			Range(details.transform.Find("Sidecar"), 45f, 135f), Range(details.transform.Find("Exhaust"), 225f, 315f) };
		root.SetActive(true);
		return breakdown;
	}

	static JunebugMusicClip Music(string name, float length, string endingEvent = "", bool lyrics = false, bool hold = false)
	{
		return new JunebugMusicClip { name = name, clip = new AudioClip(name, length), clipEvents = new System.Collections.Generic.List<JunebugMusicClipEvent>(),
			danceCues = new System.Collections.Generic.List<JunebugMusicClipDanceCue>(), endingEvent = endingEvent, hasLyrics = lyrics, getsReplaced = hold };
	}

	/// <summary>The song's words, what is offered for each verse, and when each word is sung.</summary>
	public const string SongData = "<song><verse name=\"verse-1\"><option name=\"verse-1-1\" hint=\"The river\"/>" +
		"<option name=\"verse-1-2\" hint=\"The mountain\"/><option name=\"verse-1-3\" hint=\"The road\"/></verse>" +
		"<verse name=\"verse-1-1\">down by the river</verse><verse name=\"verse-1-2\">up on the mountain</verse>" +
		"<verse name=\"verse-1-3\">out on the road</verse><verse name=\"chorus-1\">sing it low</verse>" +
		"<verse name=\"verse-2\"><option name=\"verse-2-1\" hint=\"The well\"/><option name=\"verse-2-2\" hint=\"The mine\"/></verse>" +
		"<verse name=\"verse-2-1\">down in the well</verse><verse name=\"verse-2-2\">deep in the mine</verse><verse name=\"chorus-2\">sing it slow</verse>" +
		"<verse name=\"verse-3\"><option name=\"verse-3-1\" hint=\"The stars\"/><option name=\"verse-3-2\" hint=\"The morning\"/></verse>" +
		"<verse name=\"verse-3-1\">under the stars</verse><verse name=\"verse-3-2\">into the morning</verse><verse name=\"chorus-3\">sing it once more</verse>" +
		"<verse name=\"chorus-3-bridge\">and when the road runs out</verse></song>";
	public const string LyricsTiming = "<lyrics><verse name=\"verse-1-2\"><word word=\"up\" start=\"0.5\" end=\"1\"/>" +
		"<word word=\"on\" start=\"1\" end=\"1.5\"/><word word=\"the\" start=\"1.5\" end=\"2\"/>" +
		"<word word=\"mountain\" start=\"2\" end=\"3\"/></verse></lyrics>";

	/// <summary>A bar patron's seat, and the events of the clips that sit them down and stand them up.</summary>
	static void Seat(CharacterManager character, string prefix, Transform seat)
	{
		character.gameObject.AddComponent<BarCharacter>().sitTransform = seat;
		character.animation[prefix + "SitDown"].clip.AddEvent(new AnimationEvent { functionName = "OnSeated", time = 0.9f });
		character.animation[prefix + "StandUp"].clip.AddEvent(new AnimationEvent { functionName = "OnStanding", time = 0.9f });
	}

	public const string StageBanterConversation = "<conversation endingEvent=\"end-stage-banter\"><scene name=\"intro\" nextScene=\"end\">" +
		"<line speaker=\"Junebug\">This one's for the folks down the road.</line></scene></conversation>";
	public const string HarryConversation = "<conversation><scene name=\"intro\" nextScene=\"end\"><triggerEvent name=\"band-approaches-bar-after-set\"/>" +
		"<setGameVar name=\"lower-depths-talked-to-harry-after-song\" value=\"true\"/><setGameVar name=\"lower-depths-harry-gave-zero-directions\" value=\"true\"/>" +
		"<line speaker=\"Harry\">Looking for the Zero? Tune the radio low on the dial.</line></scene></conversation>";

	/// <summary>The bar: the stage camera rig, the ceiling of tiles over the sky, the band's song with its
	/// lyrics and verse choices, and the party at their seats.</summary>
	public static JunebugMusicController Bar()
	{
		var root = Scenes.Make("Bar");
		var rig = Scenes.Make("CameraRig", root);
		var pivot = Scenes.Make("StagePivot", rig);
		var stage = Scenes.Make("Stage", pivot);
		stage.transform.position = new Vector3(0f, 4f, -30f);
		stage.transform.eulerAngles = new Vector3(5f, 0f, 0f);
		stage.AddComponent<CameraControl>();
		rig.AddComponent<CameraRig>();
		var barRig = rig.AddComponent<BarCameraRig>();
		barRig.pivotSpeed = 0.1f;
		barRig.pivotAmount = 2f;

		var ceiling = Scenes.Make("Ceiling", root).AddComponent<BarCeiling>();
		ceiling.origin = Scenes.Make("CeilingOrigin", root).transform;
		ceiling.offsetFactor = 0.05f;
		ceiling.randomOffsetFactor = 1f;
		ceiling.tiles = new System.Collections.Generic.List<BarCeilingTile>();
		for (int i = 0; i < 4; i++)
		{
			var tile = Prefabs.Blank("Tile" + i, ceiling.gameObject);
			tile.transform.position = new Vector3(i * 2f, 5f, 0f);
			tile.AddComponent<BarCeilingTile>();
		}
		var sky = Scenes.Make("Sky", root).AddComponent<BarSky>();
		sky.yaw = Scenes.Make("SkyYaw", sky.gameObject).transform;
		sky.moon = Scenes.Make("Moon", sky.gameObject).transform;

		var blocking = Scenes.Make("_Blocking", root).AddComponent<BarBlocking>();
		blocking.conway = Character("Conway", root, Vector3.zero, "ConwaySitDown", "ConwaySitLoop", "ConwayStandUp");
		blocking.conway.tag = "Player";
		Seat(blocking.conway, "Conway", Spot("ConwaySeat", root, new Vector3(0f, 0f, 2f)));
		blocking.shannon = Character("Shannon", root, Vector3.right, "ShannonSitDown", "ShannonSitLoop", "ShannonStandUp");
		Seat(blocking.shannon, "Shannon", Spot("ShannonSeat", root, new Vector3(1.5f, 0f, 2f)));
		blocking.junebug = Character("Junebug", root, new Vector3(0f, 0f, 6f));
		blocking.johnny = Character("Johnny", root, new Vector3(2f, 0f, 6f));
		blocking.ezra = Character("Ezra", root, new Vector3(-2f, 0f, 2f));
		blocking.ezraJukeboxPosition = Scenes.Make("Jukebox", root).transform;
		blocking.ezraPerformancePosition = Spot("EzraPerformance", root, new Vector3(-2f, 0f, 4f));
		foreach (var spot in new[] { "junebugStagePosition", "johnnyStagePosition", "shannonGogglesPosition", "shannonBarPosition", "junebugAfterSetPosition",
			"johnnyAfterSetPosition", "junebugInitialHarryConversationPosition", "johnnyInitialHarryConversationPosition" })
			typeof(BarBlocking).GetField(spot).SetValue(blocking, Spot(spot, root, new Vector3(3f, 0f, 4f)));
		// After the set Junebug and Johnny come over to the bar, by Harry.
		blocking.junebugAfterSetPosition.position = new Vector3(-3f, 0f, -0.5f);
		blocking.johnnyAfterSetPosition.position = new Vector3(-1.5f, 0f, -0.5f);
		blocking.stageBanterConversation = new TextAsset(StageBanterConversation) { name = "StageBanter" };
		Marker(root, blocking.conway.GetComponent<NavMeshAgent>());
		Floor("Floor", root, Vector3.zero, 30f, 30f);
		// The camera's mount stands where the stage view does, pitched so that the rig's tilt (-4 degrees
		// as the song starts) looks as the stage view: the cursor casts through the tilted camera before the
		// camera rig mixes in the stage view, so the verse options are clicked in the view they show in.
		var mount = Scenes.Make("CameraMount", root);
		mount.transform.position = new Vector3(0f, 4f, -30f);
		mount.transform.eulerAngles = new Vector3(9f, 0f, 0f);
		var cam = Camera.main.transform;
		cam.parent = mount.transform;
		cam.localPosition = Vector3.zero;
		// The party's table (sitting down starts the band's banter), Harry at the bar, the door out.
		var table = Scenes.Make("Table", root);
		table.transform.position = new Vector3(3f, 0f, -3f);
		table.layer = 2;
		Scenes.Trigger(table).size = new Vector3(4f, 3f, 4f);
		Scenes.Actor(table, "Table");
		var sit = Do<EventAction>("Sit", table);
		sit.eventName = "party-sits";
		sit.triggerOnce = true;
		Talker("Harry", root, new Vector3(-4f, 0f, -2f), "Harry", "Talk", HarryConversation).condition = "lower-depths-heard-song";
		var door = Scenes.Make("Door", root);
		door.transform.position = new Vector3(5f, 0f, -8f);
		door.layer = 2;
		Scenes.Trigger(door).size = new Vector3(3f, 3f, 3f);
		Scenes.Actor(door, "Door");
		var leave = Do<SwitchToOverworldAction>("Leave", door);
		leave.currentOverworldLocationName = "Tavern";

		var music = Scenes.Make("_Music", root);
		music.AddComponent<AudioSource>();
		music.AddComponent<AudioSource>();
		var controller = music.AddComponent<JunebugMusicController>();
		controller.lyricsTimingXml = new TextAsset(LyricsTiming);
		controller.musicClips = new System.Collections.Generic.List<JunebugMusicClip> {
			Music("intro", 4f, "end-intro"), Music("hold-1", 2f, hold: true), Music("hold-2", 2f, hold: true),
			Music("hold-3", 2f, hold: true), Music("verse-1-1", 4f, "end-verse", true), Music("verse-1-2", 4f, "end-verse", true),
			Music("verse-1-3", 4f, "end-verse", true), Music("chorus-1", 4f, "end-chorus-1", true),
			Music("verse-2-1", 4f, "end-verse", true), Music("verse-2-2", 4f, "end-verse", true), Music("chorus-2", 4f, "end-chorus-2", true),
			Music("verse-3-1", 4f, "end-verse", true), Music("verse-3-2", 4f, "end-verse", true), Music("chorus-3", 8f, "", true) };
		// A clip's events are heard until the next clip takes its place, a second before its end. The band comes in
		// fully a second into the intro, and the stage view starts its sway with it; the third chorus is the
		// song's last: its bridge is sung, and the sway stops and the song ends toward its close, after the next
		// clip is scheduled.
		controller.musicClips[0].clipEvents.Add(new JunebugMusicClipEvent { name = "intro-full-instrumentation", time = 1f });
		controller.musicClips[0].clipEvents.Add(new JunebugMusicClipEvent { name = "start-pivot", time = 1f });
		var lastChorus = controller.musicClips[controller.musicClips.Count - 1];
		lastChorus.clipEvents.Add(new JunebugMusicClipEvent { name = "sing-bridge", time = 3f });
		lastChorus.clipEvents.Add(new JunebugMusicClipEvent { name = "stop-pivot", time = 6.5f });
		lastChorus.clipEvents.Add(new JunebugMusicClipEvent { name = "end-song", time = 6.5f });
		var lyrics = music.AddComponent<JunebugLyricsPresentation>();
		lyrics.songDataXml = new TextAsset(SongData);
		lyrics.textRendererPrefab = EngineHost.Prefab(() => {
			var go = Scenes.Make("LyricsText");
			Prefabs.Text<TextRenderer>(go, "`", "*", "|");
			go.SetActive(true);
			return go;
		});
		lyrics.textRendererButtonPrefab = Prefabs.DialogButton();
		BarParts(root, sky);
		root.SetActive(true);
		return controller;
	}

	/// <summary>The bar's staging: the house lights, the window's view, the stage and Christmas lights and the sky
	/// (its stars and shooting stars) that the ceiling's opening brings up; and the performance on stage, Junebug
	/// dancing to the song's clips and Johnny's keytar on its strap, shown once the stage lights are up.</summary>
	static void BarParts(GameObject root, BarSky sky)
	{
		var staging = Scenes.Make("_Staging", root).AddComponent<BarStaging>();
		staging.mainLight = Lamp("MainLight", root, 1f);
		staging.windowLight = Lamp("WindowLight", root, 0f);
		staging.junebugLight = Lamp("JunebugLight", root, 0f);
		foreach (var part in new[] { "outside", "outsideGlow", "outsideLines", "outsideTrees", "stageLights", "stageLightGlow", "christmasLights",
			"christmasLightsGlow", "skyBlackout", "junebugGlow", "foregroundGlow", "junebugDress" })
			typeof(BarStaging).GetField(part).SetValue(staging, Part(part, staging.gameObject));
		staging.ceilingLights = new[] { Part("CeilingLight1", staging.gameObject), Part("CeilingLight2", staging.gameObject) };
		staging.overheadLightTransform = Spot("OverheadLight", root, new Vector3(0f, 5f, 0f));
		staging.stageLightTransform = Spot("StageLight", root, new Vector3(2f, 4f, 6f));
		staging.overheadLightColor = new Color(1f, 0.9f, 0.7f, 1f);
		staging.stageLightColor = new Color(0.6f, 0.7f, 1f, 1f);
		staging.overheadLightRange = 20f;
		staging.stageLightRange = 12f;
		staging.overheadLightIntensity = 1f;
		staging.stageLightIntensity = 0.8f;
		staging.dimmedLightIntensity = 0.3f;
		staging.junebugLightIntensity = 1f;
		foreach (var clip in new[] { "neon-signs", "bar-room-tone" }) AudioEventManager.main.clips.Add(new AudioClip(clip, 30f));

		var stars = Prefabs.Blank("Stars", sky.yaw.gameObject).AddComponent<BarStars>();
		stars.starCount = 200;
		stars.starOffset = 50f;
		var shooting = Scenes.Make("ShootingStars", sky.yaw.gameObject).AddComponent<BarShootingStars>();
		shooting.root = shooting.transform;
		shooting.starCount = 5;
		shooting.starPrefab = EngineHost.Prefab(() => {
			var go = Scenes.Make("ShootingStar");
			Part("Star", go).localPosition = new Vector3(0f, 0f, 50f);
			go.SetActive(true);
			return go;
		});
		staging.skyElements = new[] { stars.transform, shooting.transform, sky.moon };

		var performance = Scenes.Make("Performance", root);
		performance.transform.position = new Vector3(0f, 0f, 8f);
		var junebug = Scenes.Anim(Scenes.Make("StageJunebug", performance), 4f, "JunebugDanceIdle1", "JunebugDanceIdle2",
			"JunebugDanceMove1", "JunebugDanceMove2", "JunebugDanceMove3", "JunebugDanceMove4", "JunebugDanceMove5", "JunebugDanceMove6");
		var johnny = Scenes.Make("StageJohnny", performance);
		johnny.transform.localPosition = new Vector3(2f, 0f, 0f);
		var bar = performance.AddComponent<BarPerformance>();
		bar.junebug = junebug;
		bar.johnny = Scenes.Anim(johnny, 4f, "JohnnyKeytar");
		var keytar = Prefabs.Blank("Keytar", johnny).AddComponent<BarJohnnyKeytar>();
		keytar.strapColor = new Color(0.3f, 0.2f, 0.1f, 1f);
		for (int i = 1; i <= 6; i++)
			typeof(BarJohnnyKeytar).GetField("strap_" + i).SetValue(keytar, Spot("Strap" + i, johnny, johnny.transform.position + new Vector3(0.1f * i - 0.35f, 1.2f + 0.05f * (i % 2), 0f)));
	}

	static DistilleryBottlingStop Stop(string name, float location, string eventNamePrefix = "")
	{
		return new DistilleryBottlingStop { name = name, location = location, eventNamePrefix = eventNamePrefix };
	}

	/// <summary>A set of five bottles on their armature, with the skinned art that shows fill and label.</summary>
	static GameObject BottlePrefab()
	{
		return EngineHost.Prefab(() => {
			var go = Scenes.Make("BottleSet");
			Scenes.Make("BottleSet", go).AddComponent<SkinnedMeshRenderer>().material = new Material("bottle");
			var armature = Scenes.Make("Armature", go);
			for (int i = 0; i < 5; i++) Scenes.Make("Bottle" + i, armature);
			go.AddComponent<DistilleryBottle>();
			go.SetActive(true);
			return go;
		});
	}

	static T Station<T>(string name, GameObject parent, int stop, string eventName) where T : DistilleryBottlingStation
	{
		var station = Scenes.Make(name, parent).AddComponent<T>();
		station.stop = stop;
		station.track = 0;
		station.eventName = eventName;
		return station;
	}

	/// <summary>The bottling line in view of the camera: its stops from the barrel stack round to the return,
	/// and the rinser, filler, capper and labeler on track 0, each started by the bottles arriving at it.</summary>
	public static DistilleryBottling BottlingLine(GameObject parent)
	{
		var line = Prefabs.Blank("BottlingLine", null);
		var bottling = line.AddComponent<DistilleryBottling>();
		bottling.autoStart = true;
		bottling.bottlePrefab = BottlePrefab();
		bottling.stops = new[] { Stop("BarrelStack", 0f), Stop("Rinser", 3f, "rinse-"), Stop("Filler", 6f, "fill-"),
			Stop("Cooling", 9f, "cool-"), Stop("Capper", 12f, "cap-"), Stop("Labeler", 15f, "label-"), Stop("Return", 18f) };
		var rinser = Station<DistilleryBottlingRinser>("Rinser", line, 1, "rinse-0");
		rinser.arm = Scenes.Make("Arm", rinser.gameObject).transform;
		rinser.clamp = Scenes.Make("Clamp", rinser.gameObject).transform;
		rinser.water = Part("Water", rinser.gameObject);
		rinser.nozzles = Scenes.Make("Nozzles", rinser.gameObject).transform;
		var filler = Station<DistilleryBottlingFiller>("Filler", line, 2, "fill-0");
		filler.nozzles = Scenes.Make("Nozzles", filler.gameObject).transform;
		filler.streams = Scenes.Make("Streams", filler.gameObject).transform;
		// The cooling stop has no machine of its own: it holds the bottles a while.
		var cooling = Scenes.Make("Cooling", line).AddComponent<DistilleryBottlingPlaceholderStation>();
		cooling.eventName = "cool-0";
		Station<DistilleryBottlingCapper>("Capper", line, 4, "cap-0").arm = Scenes.Make("Arm", line).transform;
		Station<DistilleryBottlingLabeler>("Labeler", line, 5, "label-0").arm = Scenes.Make("Arm", line).transform;
		line.transform.parent = parent.transform;
		line.SetActive(true);
		return bottling;
	}

	/// <summary>A wandering skeleton: its glitch with trail manager and shadow, and the actor that can be talked
	/// to once its magnetism is low.</summary>
	public static SkeletonGlitch Skeleton(string name, GameObject parent, Vector3 position)
	{
		var go = Scenes.Make(name);
		go.layer = 2;
		Scenes.Trigger(go).size = new Vector3(4f, 3f, 4f);
		var trails = go.AddComponent<MeshTrailManager>();
		trails.motionPoints = new Transform[0];
		trails.motionRange = new Vector2(0f, 1f);
		ScenesParts.SkeletonTrail(trails);
		Scenes.Make("Shadow", go).AddComponent<Projector>().material = new Material("shadow");
		var glitch = go.AddComponent<SkeletonGlitch>();
		Scenes.Actor(go, name);
		go.AddComponent<DistillerySkeletonModal>().glitch = glitch;
		var talk = Do<DialogAction>("Skeleton", go);
		talk.conversation = new TextAsset(SkeletonConversation) { name = name };
		go.transform.position = position;
		go.transform.parent = parent.transform;
		go.SetActive(true);
		return glitch;
	}

	static Transform Spot(string name, GameObject parent, Vector3 position)
	{
		var spot = Scenes.Make(name, parent).transform;
		spot.position = position;
		return spot;
	}

	/// <summary>A distillery character: a walker who can sit (the pew) and ride the shuttle on its seat.</summary>
	static CharacterManager Rider<T>(string name, GameObject seat, Vector3 position, System.Action<GameObject> before = null) where T : DistilleryShuttleRider
	{
		var go = Scenes.Make(name);
		go.layer = 2;
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<BoxCollider>();
		var clips = go.AddComponent<Animation>();
		foreach (var clip in new[] { "Idle", "Walk", "Run", "SitDown", "SitLoop", "StandUp" })
			clips.AddClip(new AnimationClip { name = name + clip, length = 1f }, name + clip);
		Scenes.Anim(go, 1f, "ShuttleMount", "ShuttleDismount", "ShuttleSteerForward", "ShuttleSteerBackward", "ShuttleSteerLeft", "ShuttleSteerRight");
		go.AddComponent<CharacterPlatformMovement>();
		go.AddComponent<CharacterPointOfInterest>();
		go.AddComponent<CharacterFollower>();
		var manager = go.AddComponent<CharacterManager>();
		manager.focus = Spot("Focus", go, Vector3.up * 1.6f);
		go.AddComponent<CharacterCompanion>();
		go.AddComponent<CharacterSitMovement>();
		var shadow = Scenes.Make("CharacterShadow", go);
		shadow.AddComponent<Projector>().material = new Material("shadow");
		shadow.AddComponent<CharacterShadow>();
		go.AddComponent<T>().attachment = seat.transform;
		if (before != null) before(go);
		go.transform.position = position;
		go.SetActive(true);
		return manager;
	}

	/// <summary>A camera control on its offset: the camera stands back along the offset's forward and looks
	/// back down at the offset's origin.</summary>
	static CameraControl Control(string name, GameObject rig)
	{
		var control = Scenes.Make(name, Scenes.Make(name + "Offset", rig));
		control.transform.localPosition = new Vector3(0f, 0f, 40f);
		control.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		var camera = control.AddComponent<CameraControl>();
		camera.fieldOfView = 40f;
		return camera;
	}

	/// <summary>Walkable floor: a MarkerTrigger on a box whose top is at the given point.</summary>
	static MarkerTrigger Floor(string name, GameObject parent, Vector3 top, float width, float depth)
	{
		var go = Scenes.Make(name, parent);
		go.transform.position = top;
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, 1f, depth);
		box.center = new Vector3(0f, -0.5f, 0f);
		return go.AddComponent<MarkerTrigger>();
	}

	/// <summary>An actor the player walks up to (clicks pass its trigger), with one conversation.</summary>
	static DialogAction Talker(string name, GameObject parent, Vector3 position, string label, string action, string conversation)
	{
		var go = Scenes.Make(name, parent);
		go.transform.position = position;
		go.layer = 2;
		Scenes.Trigger(go).size = new Vector3(4f, 3f, 4f);
		Scenes.Actor(go, label);
		var talk = Do<DialogAction>(action, go);
		talk.conversation = new TextAsset(conversation) { name = name };
		return talk;
	}

	/// <summary>Puts a part of the rig on what it follows, at its origin.</summary>
	static void Attach(Transform part, Transform on)
	{
		part.parent = on;
		part.localPosition = Vector3.zero;
	}

	/// <summary>Shannon's degausser: the clip whose event presses its button, the arm it mixes over, the
	/// device that degausses the skeletons around her, and the button on the screen that starts it.</summary>
	static void Degauss(GameObject root, CharacterManager shannon, CharacterManager doolittle)
	{
		var go = shannon.gameObject;
		shannon.animation.AddClip(new AnimationClip { name = "ShannonDegauss", length = 2f }, "ShannonDegauss");
		shannon.animation["ShannonDegauss"].clip.AddEvent(new AnimationEvent { functionName = "OnPressDegaussButton", time = 0.5f });
		Scenes.Make("chest", Scenes.Make("torso", Scenes.Make("root", Scenes.Make("ShannonArmature", go))));
		var degausser = Scenes.Make("Degausser", go);
		degausser.transform.localPosition = Vector3.zero;
		degausser.AddComponent<SkeletonDegausser>();
		var shannonDegauss = go.AddComponent<DistilleryShannon>();
		shannonDegauss.doolittle = doolittle;
		shannonDegauss.degausser = degausser.transform;
		shannonDegauss.turnTo = Scenes.Make("ShannonTurnTo", root).transform;
		shannonDegauss.click = new AudioClip("degauss-click", 0.2f);
		shannonDegauss.sounds = new[] { new AudioClip("degauss", 1f) };
		shannonDegauss.degaussSource = go.AddComponent<AudioSource>();
		shannonDegauss.degaussLight = Lamp("DegaussLight", go, 0f);

		// The button at the foot of the screen, drawn by its icon's lines: its click box reaches its extents
		// (viewport units) around it.
		var button = Scenes.Make("Degauss", root);
		button.AddComponent<MeshRenderer>().material = new Material("blank");
		button.AddComponent<DistilleryDegaussIcon>().screenSpace = true;
		button.transform.position = new Vector3(0.5f, 0.08f, 0f);
		var trigger = button.AddComponent<GUITrigger>();
		trigger.screenSpace = true;
		trigger.extents = new Vector2(0.06f, 0.04f);
		button.AddComponent<DistilleryDegaussAction>();
	}

	/// <summary>The graveyard by the church: walking out through its gate meets Junebug and Ezra there; Ezra looks at
	/// the mausoleum, and Conway and Shannon come back out to leave for the mountain.</summary>
	static void Graveyard(GameObject root, float surface, CharacterManager shannon, CharacterManager conway, CameraActor shannonActor)
	{
		// The gate out of the churchyard: walking through it meets them.
		var go = Scenes.Make("GraveyardGate", root);
		go.transform.position = new Vector3(6f, surface, 7f);
		go.layer = 2;
		Scenes.Trigger(go).size = new Vector3(6f, 10f, 6f);
		var graveyard = go.AddComponent<DistilleryGraveyard>();
		graveyard.junebug = Character("Junebug", root, new Vector3(14f, surface, 12f));
		graveyard.ezra = Character("Ezra", root, new Vector3(16f, surface, 14f));
		graveyard.junebug.gameObject.layer = graveyard.ezra.gameObject.layer = 2;
		graveyard.conway = conway;
		graveyard.shannon = shannon;
		graveyard.conwayChurchInteriorTargetPosition = Spot("ConwayChurchInterior", root, new Vector3(-1f, surface, -2f));
		graveyard.shannonChurchInteriorTargetPosition = Spot("ShannonChurchInterior", root, new Vector3(1f, surface, -2f));
		graveyard.conwayChurchExteriorTargetPosition = Spot("ConwayChurchExterior", root, new Vector3(8f, surface, 7f));
		graveyard.shannonChurchExteriorTargetPosition = Spot("ShannonChurchExterior", root, new Vector3(9f, surface, 8f));
		graveyard.junebugTargetPosition = Spot("JunebugTarget", root, new Vector3(11f, surface, 10f));
		graveyard.ezraTargetPosition = Spot("EzraTarget", root, new Vector3(12f, surface, 11f));
		graveyard.shannonArrivalPosition = Spot("ShannonArrival", root, new Vector3(9f, surface, 9f));
		graveyard.conwayArrivalPosition = Spot("ConwayArrival", root, new Vector3(8f, surface, 10f));
		graveyard.arrivalConversation = new TextAsset(GraveyardArrivalConversation) { name = "GraveyardArrival" };
		graveyard.conwayAndShannonReturnConversation = new TextAsset(GraveyardReturnConversation) { name = "GraveyardReturn" };
		graveyard.graves = new System.Collections.Generic.List<Transform> { Spot("Grave", root, new Vector3(13f, surface, 11f)) };
		graveyard.shannonActor = shannonActor;
		Talker("Mausoleum", root, new Vector3(12f, surface, 13f), "Mausoleum", "Look", MausoleumConversation);

		// Back up from the tour, the door of the church leads out through the gate.
		var door = Scenes.Make("ChurchDoor", root);
		door.transform.position = new Vector3(0f, surface, 0f);
		door.layer = 2;
		Scenes.Trigger(door).size = new Vector3(14f, 10f, 14f);
		Scenes.Actor(door, "Church door");
		var leave = Do<SetDestinationAction>("Leave", door);
		leave.destination = Spot("Churchyard", root, new Vector3(10f, surface, 11f));
		leave.condition = "distillery-completed-truck-sequence";
		leave.unlockTimeout = 1f;
	}

	/// <summary>The middle of the floor below, where the shuttle drives.</summary>
	static readonly Vector3 Underground = new Vector3(0f, 0f, 10f);

	public const string PewDownConversation = "<conversation><scene name=\"intro\" waitForEvent=\"pew-reached-bottom\" nextScene=\"arrive\">" +
		"<triggerEvent name=\"elevator-rumble\"/><triggerEvent name=\"pew-move-to-bottom\"/><line speaker=\"Conway\" pause=\"false\">The pew is sinking.</line></scene>" +
		"<scene name=\"arrive\" nextScene=\"end\"><triggerEvent name=\"pew-release-passengers\"/><triggerEvent name=\"start-tv-hum\"/><setGameVar name=\"distillery-met-doolittle\" value=\"true\"/>" +
		"<setGameVar name=\"distillery-saw-carts\" value=\"true\"/><line speaker=\"Doolittle\" pause=\"false\">Welcome. The shuttle is parked by the altar.</line>" +
		"<line speaker=\"Doolittle\" pause=\"false\" event=\"look-at-grist-mill\">There's the grist mill,</line><line speaker=\"Doolittle\" pause=\"false\" event=\"look-at-still-neck\">the neck of the still,</line>" +
		"<line speaker=\"Doolittle\" pause=\"false\" event=\"look-at-still-condenser\">its condenser,</line><line speaker=\"Doolittle\" pause=\"false\" event=\"look-at-power-transformers\">and the transformers that power it all.</line></scene></conversation>";
	public const string PewConversation = "<conversation><scene name=\"intro\" waitForEvent=\"pew-passengers-seated\" nextScene=\"up\">" +
		"<triggerEvent name=\"pew-collect-passengers\"/><line speaker=\"Shannon\" pause=\"false\">Let's sit.</line></scene>" +
		"<scene name=\"up\" waitForEvent=\"pew-reached-top\" nextScene=\"home\"><triggerEvent name=\"pew-move-to-top\"/>" +
		"<line speaker=\"Conway\" pause=\"false\">Back up we go.</line></scene>" +
		"<scene name=\"home\" nextScene=\"end\"><triggerEvent name=\"pew-release-passengers\"/><triggerEvent name=\"ensure-darken-lights\"/><line speaker=\"Shannon\" pause=\"false\">Fresh air.</line></scene></conversation>";
	// The truck tour: Doolittle climbs into the cab and starts her up while the party stands at the front (lights,
	// engine, wipers), then the party walks round the back (the hazards), the tires, the cab's side (the CB radio,
	// with the cab lit) and back to the front, where he switches everything off and climbs out (the tour still on, so
	// that the door shuts behind him), and the party steps away. The view closes in a seventh at each step and the
	// distillery darkens with the hazards, the radio and the lights going out.
	public const string TruckTourConversation = "<conversation endingEvent=\"end-truck-tour\"><scene name=\"intro\">" +
		"<setGameVar name=\"distillery-started-truck-sequence\" value=\"true\"/><triggerEvent name=\"start-truck-tour\"/><triggerEvent name=\"truck-tour-enter\"/><triggerEvent name=\"lower-tv-hum\"/>" +
		"<line speaker=\"Doolittle\" pause=\"false\">Let me show you the old truck.</line><option goto=\"run\">Start her up.</option></scene>" +
		"<scene name=\"run\"><triggerEvent name=\"truck-tour-lights-on\"/><triggerEvent name=\"truck-tour-start-engine\"/><triggerEvent name=\"truck-tour-wipers-on\"/><triggerEvent name=\"play-dispatcher-1\"/><triggerEvent name=\"truck-tour-zoom\"/>" +
		"<setGameVar name=\"distillery-truck-examined-headlights\" value=\"true\"/><setGameVar name=\"distillery-truck-examined-wipers\" value=\"true\"/>" +
		"<line speaker=\"Doolittle\" pause=\"false\">Lights, engine, wipers.</line><option goto=\"back\">Round the back.</option></scene>" +
		"<scene name=\"back\"><triggerEvent name=\"truck-tour-move-back\"/><triggerEvent name=\"truck-tour-hazards-on\"/><triggerEvent name=\"vignette-darken\"/><triggerEvent name=\"truck-tour-zoom\"/>" +
		"<setGameVar name=\"distillery-truck-examined-back\" value=\"true\"/><line speaker=\"Doolittle\" pause=\"false\">The hazards still blink.</line><option goto=\"tires\">The tires?</option></scene>" +
		"<scene name=\"tires\"><triggerEvent name=\"truck-tour-hazards-off\"/><triggerEvent name=\"truck-tour-move-tires\"/><triggerEvent name=\"truck-tour-zoom\"/>" +
		"<setGameVar name=\"distillery-truck-examined-tires\" value=\"true\"/><line speaker=\"Doolittle\" pause=\"false\">Good rubber yet.</line><option goto=\"radio\">And the radio?</option></scene>" +
		"<scene name=\"radio\"><triggerEvent name=\"truck-tour-move-radio\"/><triggerEvent name=\"truck-tour-cab-lights-on\"/><triggerEvent name=\"play-dispatcher-2\"/><triggerEvent name=\"vignette-darken\"/><triggerEvent name=\"truck-tour-zoom\"/>" +
		"<setGameVar name=\"distillery-used-truck-radio\" value=\"true\"/><line speaker=\"Doolittle\" pause=\"false\">Dispatch is still calling.</line><option goto=\"call\">Call them back.</option></scene>" +
		"<scene name=\"call\"><triggerEvent name=\"play-driver-1\"/><triggerEvent name=\"truck-tour-zoom\"/><setGameVar name=\"distillery-used-truck-radio-second-call\" value=\"true\"/>" +
		"<line speaker=\"Doolittle\" pause=\"false\">No answer. Never is.</line><option goto=\"front\">Round the front.</option></scene>" +
		"<scene name=\"front\"><triggerEvent name=\"stop-cb-radio\"/><triggerEvent name=\"truck-tour-cab-lights-off\"/><triggerEvent name=\"truck-tour-move-front\"/><triggerEvent name=\"truck-tour-zoom\"/>" +
		"<triggerEvent name=\"truck-tour-lights-off\"/><triggerEvent name=\"truck-tour-wipers-off\"/><triggerEvent name=\"truck-tour-stop-engine\"/><triggerEvent name=\"vignette-darken\"/><triggerEvent name=\"truck-tour-exit\"/>" +
		"<line speaker=\"Doolittle\" pause=\"false\">She ran this route forty years.</line><option goto=\"done\">That'll do.</option></scene>" +
		"<scene name=\"done\" nextScene=\"end\"><triggerEvent name=\"truck-tour-zoom\"/><triggerEvent name=\"tear-down-truck-tour\"/><triggerEvent name=\"truck-tour-move-after\"/>" +
		"<line speaker=\"Doolittle\" pause=\"false\">Back to the tour, then.</line></scene></conversation>";
	// A skeleton quieted by the degausser speaks as a tape plays: the tape runs while it talks.
	public const string SkeletonConversation = "<conversation endingEvent=\"stop-tape\"><scene name=\"intro\" nextScene=\"end\"><triggerEvent name=\"start-tape\"/><line speaker=\"Skeleton\">...the static's gone. Thank you.</line></scene></conversation>";
	public const string GraveyardArrivalConversation = "<conversation endingEvent=\"end-arrival-conversation\"><scene name=\"intro\" nextScene=\"end\">" +
		"<line speaker=\"Ezra\">You found the graveyard.</line></scene></conversation>";
	public const string MausoleumConversation = "<conversation endingEvent=\"conway-and-shannon-return\"><scene name=\"intro\" nextScene=\"end\">" +
		"<setGameVar name=\"distillery-saw-grave-1\" value=\"true\"/><setGameVar name=\"distillery-completed-graveyard\" value=\"true\"/>" +
		"<line speaker=\"Ezra\">A name I know.</line></scene></conversation>";
	public const string GraveyardReturnConversation = "<conversation endingEvent=\"end-return-conversation\"><scene name=\"intro\" nextScene=\"end\">" +
		"<line speaker=\"Shannon\">The mountain is up this road.</line></scene></conversation>";

	static T Do<T>(string action, GameObject actor, string lockEvent = "") where T : ActorAction
	{
		var a = actor.AddComponent<T>();
		a.action = action;
		a.lockEvent = lockEvent;
		a.movePlayer = false;
		return a;
	}

	/// <summary>A shuttle stop: its zone (the floor the shuttle drives on, where the stop is offered while
	/// the shuttle is in it), the actor that sends the shuttle there, its shadow.</summary>
	public static DistilleryWaypoint ShuttleStop(string name, GameObject parent, Vector3 position)
	{
		var go = Scenes.Make(name);
		go.layer = 2;
		var zone = Scenes.Trigger(go);
		zone.size = new Vector3(60f, 10f, 60f);
		zone.center = Underground - position;
		// The menu lies on the floor, so it is drawn nearer the camera than the floor it stands on.
		Scenes.Actor(go, name).modalDepthBias = -2f;
		Do<DistilleryWaypointAction>("Drive", go);
		var shadow = Scenes.Make("CharacterShadow", go);
		shadow.AddComponent<Projector>().material = new Material("shadow");
		shadow.AddComponent<CharacterShadow>();
		var waypoint = go.AddComponent<DistilleryWaypoint>();
		go.AddComponent<DistilleryShuttleWaypoint>();
		go.transform.position = position;
		go.transform.parent = parent.transform;
		go.SetActive(true);
		return waypoint;
	}

	static readonly System.Collections.Generic.Dictionary<string, Vector3> TruckSpots = new System.Collections.Generic.Dictionary<string, Vector3> {
		{ "doorStand", new Vector3(-2f, 0f, 1f) }, { "insideStand", new Vector3(-0.6f, 0.5f, 1f) }, { "insidePoi", new Vector3(0f, 1.5f, 4f) },
		{ "insideFinishStand", new Vector3(-3f, 0f, 0f) }, { "doolittleInsidePoi", new Vector3(-0.6f, 1.5f, 1f) },
		{ "backOfTruckPosition", new Vector3(0f, 0f, -4f) }, { "radioPosition", new Vector3(-2f, 0f, 2f) },
		{ "tiresPosition", new Vector3(2f, 0f, 2f) }, { "frontOfTruckPosition", new Vector3(0f, 0f, 5f) }, { "afterTourPosition", new Vector3(4f, 0f, 0f) } };

	/// <summary>The distillery: Shannon and Conway on the surface by the church, Doolittle at the altar below,
	/// the pew lift between them, the shuttle with its stops, the camera rig, the staging of lights and
	/// sounds, the truck, the bottling line, skeletons, and the ending at the altar. The characters, warps
	/// and shuttle sit at the top of the hierarchy, where the blocking finds them by path.</summary>
	public static DistilleryShuttleInteraction Distillery()
	{
		var root = Scenes.Make("Distillery");
		foreach (var clip in new[] { "inside", "outside", "periphery", "drink-music", "ominous-church", "tv-hum" })
			AudioEventManager.main.clips.Add(new AudioClip(clip, 10f));
		float surface = 50f;
		var warpChurch = Scenes.Place("WarpChurch", new Vector3(0f, surface, 0f));
		Scenes.Place("WarpAltar", new Vector3(0f, 0f, 5f));
		Scenes.Place("WarpShuttle", new Vector3(8f, 0f, 1f));
		var altar = Scenes.Place("BlockingAltar", new Vector3(0f, 0f, 8f));

		var shuttleGo = Scenes.Make("DistilleryShuttle");
		shuttleGo.layer = 2;
		shuttleGo.AddComponent<NavMeshAgent>();
		shuttleGo.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 3f);
		Scenes.Make("Warp", shuttleGo).transform.localPosition = new Vector3(3f, 0f, 0f);
		var shuttle = shuttleGo.AddComponent<DistilleryShuttle>();
		shuttle.axleExtent = 0.8f; shuttle.wheelExtent = 1.2f; shuttle.wheelRadius = 0.3f; shuttle.maxSteeringAngle = 35f;
		shuttle.minSpeed = 0.5f; shuttle.maxSpeed = 4f; shuttle.cautiousSpeed = 1f; shuttle.maxSpeedReverse = 2f;
		shuttle.acceleration = 2f; shuttle.stoppingDistance = 0.1f; shuttle.reverseAngle = 45f; shuttle.reverseDistance = 3f;
		shuttle.turnRadius = 3f; shuttle.steeringWheelFactor = 90f; shuttle.springFactor = 0.5f; shuttle.springDamping = 0.5f;
		shuttle.springTimescale = 0.5f; shuttle.suspensionFactor = 1f; shuttle.jamWorkaroundTimeout = 30f;
		var suspensionFrame = Scenes.Make("SuspensionFrame", shuttleGo);
		shuttle.suspension = Scenes.Make("Suspension", suspensionFrame).transform;
		shuttle.body = Scenes.Make("Body", shuttle.suspension.gameObject).transform;
		shuttle.frontWheelLeft = Scenes.Make("FrontWheelLeft", shuttleGo).transform;
		shuttle.frontWheelRight = Scenes.Make("FrontWheelRight", shuttleGo).transform;
		shuttle.backWheelLeft = Scenes.Make("BackWheelLeft", shuttleGo).transform;
		shuttle.backWheelRight = Scenes.Make("BackWheelRight", shuttleGo).transform;
		shuttle.steeringWheel = Scenes.Make("SteeringWheel", shuttle.body.gameObject).transform;
		shuttle.headlights = Scenes.Make("Headlights", shuttleGo).AddComponent<Light>();
		shuttle.headlightsAmbient = Scenes.Make("HeadlightsAmbient", shuttleGo).AddComponent<Light>();
		shuttle.headlightsGeom = Part("HeadlightsGeom", shuttleGo);
		shuttle.headlightsGlow = Part("HeadlightsGlow", shuttleGo);
		var driverSeat = Scenes.Make("DriverSeat", shuttle.body.gameObject);
		driverSeat.transform.localPosition = new Vector3(-0.4f, 0.5f, 0.3f);
		var frontSeat = Scenes.Make("FrontSeat", shuttle.body.gameObject);
		frontSeat.transform.localPosition = new Vector3(0.4f, 0.5f, 0.3f);
		var backSeat = Scenes.Make("BackSeat", shuttle.body.gameObject);
		backSeat.transform.localPosition = new Vector3(0f, 0.5f, -0.8f);
		// The shuttle is placed once its parts are made, so that they keep their places on it.
		shuttleGo.transform.position = new Vector3(8f, 0f, 5f);
		shuttleGo.SetActive(true);

		var shannon = Rider<DistilleryShuttlePassenger>("Shannon", frontSeat, warpChurch.transform.position, Footsteps);
		var conway = Rider<DistilleryShuttlePassenger>("Conway", backSeat, warpChurch.transform.position - Vector3.forward * 2f);
		var doolittle = Rider<DistilleryShuttleDriver>("Doolittle", driverSeat, altar.transform.position, go => Glitch(go));
		var driver = doolittle.GetComponent<DistilleryShuttleDriver>();
		driver.lookLeft = Scenes.Make("LookLeft", shuttleGo).transform;
		driver.lookRight = Scenes.Make("LookRight", shuttleGo).transform;
		driver.lookTransform = Scenes.Make("LookAhead", root).transform;
		Scenes.Make("SkeletonArmature", doolittle.gameObject);
		Scenes.Make("root", doolittle.transform.Find("SkeletonArmature").gameObject);
		Marker(root, shannon.agent);

		// The camera rig and its controls.
		var rigGo = Scenes.Make("CameraRig");
		foreach (var control in new[] { "Shuttle", "Doolittle", "Truck", "Shannon", "Pew", "Ending" }) Control(control, rigGo);
		// Until the graveyard is done, Shannon's view above looks toward the mausoleum.
		Scenes.Make("MausoleumHint", rigGo).transform.position = new Vector3(6f, surface, 6f);
		rigGo.AddComponent<CameraRig>();
		var cameraRig = rigGo.AddComponent<DistilleryCameraRig>();
		cameraRig.minFov = 30f;
		cameraRig.maxFov = 40f;
		cameraRig.shannonActor = Scenes.Make("ShannonCameraActor", root).AddComponent<CameraActor>();
		cameraRig.doolittleActor = Scenes.Make("DoolittleCameraActor", root).AddComponent<CameraActor>();
		cameraRig.shuttleDriver = doolittle;
		cameraRig.conway = conway;
		cameraRig.shuttleOrigin = Scenes.Make("ShuttleOrigin", rigGo).transform;
		cameraRig.shuttleFocus = Scenes.Make("ShuttleFocus", rigGo).transform;
		cameraRig.shuttleLookAt = Scenes.Make("ShuttleLookAt", rigGo).transform;
		cameraRig.shuttleHint = Scenes.Make("ShuttleHint", rigGo).transform;
		cameraRig.shuttleOffset = rigGo.transform.Find("ShuttleOffset");
		cameraRig.doolittleOffset = rigGo.transform.Find("DoolittleOffset");
		cameraRig.pewOffset = rigGo.transform.Find("PewOffset");
		cameraRig.shannonOffset = rigGo.transform.Find("ShannonOffset");
		cameraRig.truckOffset = rigGo.transform.Find("TruckOffset");
		cameraRig.shannonOffsetOrigin = Scenes.Make("ShannonOffsetOrigin", rigGo).transform;
		cameraRig.pewHint = Scenes.Make("PewHint", rigGo).transform;
		cameraRig.pewLookAt = Scenes.Make("PewLookAt", rigGo).transform;
		cameraRig.pewLookAtTarget = Scenes.Make("PewLookAtTarget", rigGo).transform;
		cameraRig.doolittleDialogHint = Scenes.Make("DoolittleDialogHint", rigGo).transform;
		cameraRig.asideDialogHint = Scenes.Make("AsideDialogHint", rigGo).transform;
		// The offsets ride on what their views follow: the player below, the shuttle, the pew.
		Attach(cameraRig.doolittleOffset, cameraRig.doolittleActor.transform);
		Attach(cameraRig.shuttleOffset, cameraRig.shuttleOrigin);
		Attach(cameraRig.pewOffset, cameraRig.pewLookAt);
		cameraRig.shannonOffsetOrigin.position = new Vector3(4f, surface, 4f);
		rigGo.transform.parent = root.transform;
		rigGo.SetActive(true);

		// The pew lift between the altar below and the church above.
		var pewGo = Scenes.Make("PewLift", root);
		var pew = pewGo.AddComponent<DistilleryPew>();
		pewGo.transform.position = new Vector3(0f, 0f, 4f);
		pew.pew = Scenes.Make("Pew", pewGo).transform;
		pew.pewActor = Scenes.Actor(pew.pew.gameObject, "Pew");
		pew.pew.gameObject.layer = 2;
		Scenes.Trigger(pew.pew.gameObject).size = new Vector3(4f, 3f, 4f);
		// At the top the pew collects its passengers and the distillery's dialog takes them down; below, the
		// way up is one conversation.
		var sitDown = Do<EventAction>("Sit", pew.pew.gameObject);
		sitDown.eventName = "pew-collect-passengers";
		sitDown.condition = "!distillery-met-doolittle";
		var sitUp = Do<DialogAction>("Sit", pew.pew.gameObject);
		sitUp.conversation = new TextAsset(PewConversation) { name = "Pew" };
		sitUp.condition = "distillery-met-doolittle";
		var dialog = Scenes.Make("_Dialog", root).AddComponent<DistilleryDialog>();
		dialog.screenDialogPosition = new Vector3(0.5f, 0.7f, 0f);
		dialog.pewConversation = new TextAsset(PewDownConversation) { name = "PewDown" };
		Attach(cameraRig.pewLookAtTarget, pew.pew);
		Attach(cameraRig.pewHint, pew.pew);
		pew.conway = conway;
		pew.shannon = shannon;
		pew.conwayStand = Spot("ConwayStand", pew.pew.gameObject, new Vector3(-1f, 0f, 0f));
		pew.shannonStand = Spot("ShannonStand", pew.pew.gameObject, new Vector3(1f, 0f, 0f));
		pew.cursorPosition = Scenes.Make("PewCursor", pewGo).transform;
		pew.pew.localPosition = new Vector3(0f, surface, 0f);
		pew.surfaceElevation = surface;

		var staging = Scenes.Make("_Staging", root).AddComponent<DistilleryStaging>();
		staging.shannon = shannon; staging.conway = conway; staging.doolittle = doolittle;
		staging.mainLight = Lamp("MainLight", root, 1f);
		staging.churchLight = Lamp("ChurchLight", root, 1f);
		staging.reflectionLight = Lamp("ReflectionLight", root, 1f);
		staging.specularLight = Lamp("SpecularLight", root, 1f);
		staging.outsideHaze = Part("OutsideHaze", root);
		staging.outsideChurch = Part("OutsideChurch", root);
		staging.outsideChurchPew = Part("OutsideChurchPew", root);
		staging.outsideChurchLines = Part("OutsideChurchLines", root);
		staging.insidePew = Part("InsidePew", root);
		staging.insidePewShadow = Part("InsidePewShadow", root);
		staging.ceilingKnockout = Part("CeilingKnockout", root);
		staging.churchShadowFill = Part("ChurchShadowFill", root);
		staging.conwaySkeletonLight = Scenes.Make("ConwaySkeletonLight", root).transform;
		staging.reflections = new Transform[0];
		staging.tintCameras = new Transform[0];
		staging.tintObjects = new Transform[0];
		staging.conwayMeshTrails = new MeshTrail[0];
		staging.mainLightBloomOrigin = Scenes.Make("BloomOrigin", root).transform;
		staging.mainLightBloomFactor = 1.5f;
		staging.mainLightBloomMaxDistance = 50f;
		staging.mainLightBloomMinSpeedFactor = 0.1f;
		staging.mainLightBloomMaxSpeedFactor = 1f;

		var blocking = Scenes.Make("_Blocking", root).AddComponent<DistilleryBlocking>();
		blocking.conway = conway; blocking.shannon = shannon; blocking.doolittle = doolittle;
		blocking.doolittleBlockingGuide = Scenes.Make("DoolittleGuide", root).transform;
		blocking.conwayBlockingGuide = Scenes.Make("ConwayGuide", root).transform;
		blocking.shannonBlockingGuide = Scenes.Make("ShannonGuide", root).transform;
		blocking.skeletonPoi = Scenes.Make("SkeletonPoi", root).transform;
		blocking.asideDialogHint = cameraRig.asideDialogHint;
		blocking.altarStand = Spot("AltarStand", root, altar.transform.position + Vector3.right);
		blocking.doolittleInsideStoragePosition = Spot("StorageInside", root, new Vector3(19f, 0f, 13f));
		blocking.doolittleOutsideStoragePosition = Spot("StorageOutside", root, new Vector3(8f, 0f, 12f));

		var interactionGo = Scenes.Make("ShuttleInteraction", shuttleGo);
		interactionGo.layer = 2;
		interactionGo.transform.localPosition = Vector3.zero;
		interactionGo.AddComponent<SphereCollider>().isTrigger = true;
		// Its menu is drawn nearer the camera than the shuttle that the cursor drags it by.
		Scenes.Actor(interactionGo, "Shuttle").modalDepthBias = -3f;
		Do<DistilleryShuttleMount>("Mount", interactionGo, "mount-shuttle");
		Do<DistilleryShuttleUnmount>("Dismount", interactionGo, "dismount-shuttle");
		var interaction = interactionGo.AddComponent<DistilleryShuttleInteraction>();
		interaction.actionDelay = 1f;
		interaction.doolittle = doolittle; interaction.shannon = shannon; interaction.conway = conway;

		var navigation = Scenes.Make("_Navigation", root).AddComponent<DistilleryNavigation>();
		// The floor below: walked on off the shuttle (the control triggers), driven on from it (the ground
		// trigger, just under it); the church's floor above and the graveyard around it.
		navigation.groundMarkerTrigger = Floor("GroundMarkerTrigger", root, Underground - Vector3.up * 0.02f, 60f, 60f);
		navigation.controlMarkerTriggers = new[] { Floor("ControlMarkerTrigger", root, Underground, 60f, 60f) };
		navigation.mashingCatwalkTrigger = Scenes.Make("MashingCatwalkTrigger", root).AddComponent<MarkerTrigger>();
		navigation.graveyardInteriorTrigger = Scenes.Make("GraveyardInteriorTrigger", root).AddComponent<MarkerTrigger>();
		navigation.graveyardExteriorTrigger = Floor("GraveyardExteriorTrigger", root, new Vector3(0f, surface - 0.02f, 0f), 60f, 60f);
		Floor("ChurchFloor", root, new Vector3(0f, surface, 0f), 14f, 14f);

		var parked = ShuttleStop("Parked", root, shuttleGo.transform.position);
		ShuttleStop("Shipping", root, new Vector3(2f, 0f, 14f));

		var truckGo = Scenes.Make("Truck", root);
		var truck = truckGo.AddComponent<DistilleryTruckTour>();
		truck.conway = conway; truck.shannon = shannon; truck.doolittle = doolittle;
		truck.shuttleInteractionActor = interactionGo.GetComponent<Actor>();
		truck.body = Scenes.Make("Body", truckGo).transform;
		foreach (var part in new[] { "hazards", "hazardsGlow1", "hazardsGlow2", "hazardsProjected", "hazardsBulbs", "cab", "door", "glow", "headlights", "wiperLeft", "wiperRight" })
			typeof(DistilleryTruckTour).GetField(part).SetValue(truck, Part(part, truckGo));
		foreach (var spot in new[] { "doorStand", "insideStand", "insidePoi", "insideFinishStand", "doolittleInsidePoi", "backOfTruckPosition", "radioPosition", "tiresPosition", "frontOfTruckPosition", "afterTourPosition" })
			typeof(DistilleryTruckTour).GetField(spot).SetValue(truck, Spot(spot, truckGo, TruckSpots[spot]));
		truckGo.AddComponent<AudioSource>().clip = new AudioClip("wiper", 1f);
		truck.lightSource = Lamp("TruckLight", truckGo, 1f);
		var radio = Scenes.Make("CBRadio", truckGo);
		radio.transform.localPosition = TruckSpots["radioPosition"];
		radio.AddComponent<AudioSource>();
		var voices = radio.AddComponent<DistilleryCBRadioVoices>();
		voices.dispatcherClips = new System.Collections.Generic.List<AudioClip>();
		for (int i = 1; i <= 7; i++) voices.dispatcherClips.Add(new AudioClip("cb-dispatcher-" + i, 3f));
		voices.driverClip1 = new AudioClip("cb-driver-1", 3f);
		voices.driverClip2 = new AudioClip("cb-driver-2", 3f);
		Attach(cameraRig.truckOffset, truckGo.transform);
		// The tour's view, whose field of view the tour narrows from 3 to 1.75 degrees: from far off, at the truck.
		cameraRig.truckOffset.Find("Truck").localPosition = new Vector3(0f, 0f, 240f);
		// A blink of the hazards each half second.
		truck.hazardsTimeScale = 2f;
		Talker("TruckActor", truckGo, new Vector3(3f, 0f, 0f), "Truck", "Tour", TruckTourConversation);
		// The truck is placed once its parts and spots are made, so that they keep their places on it.
		truckGo.transform.position = new Vector3(-4f, 0f, 17f);

		var endingGo = Scenes.Make("_Ending", root);
		var ending = endingGo.AddComponent<DistilleryEnding>();
		Scenes.Anim(conway.gameObject, 1f, "ConwayWhiskeyShot");
		ending.doolittle = doolittle; ending.conway = conway; ending.shannon = shannon;
		// Where they stand first, before the altar, and then at it.
		var stands = new[] { "doolittleStand", "doolittleStandInitial", "conwayStand", "conwayStandInitial", "shannonStand", "shannonStandInitial", "poiAddingMachine" };
		for (int i = 0; i < stands.Length; i++)
			typeof(DistilleryEnding).GetField(stands[i]).SetValue(ending, Spot(stands[i], endingGo, altar.transform.position + new Vector3(i / 2 - 1.5f, 0f, i % 2 == 0 ? -1f : -2f)));
		foreach (var part in new[] { "altarCameraHint", "edgeCameraHint", "wall", "cave", "ending", "pew", "distillation", "miscStructures", "controlRoomTrigger", "endingObstacles" })
			typeof(DistilleryEnding).GetField(part).SetValue(ending, Scenes.Make(part, endingGo));
		ending.altarLight = Lamp("AltarLight", endingGo, 1f);
		ending.altarLightAmbient = Lamp("AltarLightAmbient", endingGo, 0.5f);
		ending.endingGlow = Part("EndingGlow", endingGo);
		EndingActors(ending, altar);
		// The ending's view: from far off, narrowly, at the altar.
		var endingOffset = rigGo.transform.Find("EndingOffset");
		Attach(endingOffset, altar);
		endingOffset.localEulerAngles = new Vector3(-20f, 45f, 0f);

		BottlingLine(root);
		ShuttleParts(root, shuttleGo, parked.GetComponent<Actor>());
		SurfaceParts(root, surface, shannon, cameraRig, staging);
		UndergroundParts(root, pew, doolittle, shannon, conway, cameraRig);
		TapeRecorder(doolittle);
		PersonnelStorage(root, doolittle, conway, shannon);
		Skeleton("Skeleton", root, new Vector3(-3f, 0f, 10f));
		Degauss(root, shannon, doolittle);
		Graveyard(root, surface, shannon, conway, cameraRig.shannonActor);
		root.SetActive(true);
		return interaction;
	}
}

/// <summary>Stands in for the BreakdownSpin clip's curve, which is art: the clip turns its object once
/// about the vertical over its length, so normalizedTime t gives the yaw -360·t.</summary>
public class BreakdownSpinClip : MonoBehaviour
{
	public void LateUpdate()
	{
		transform.localEulerAngles = new Vector3(0f, Mathf.Repeat(-360f * animation["BreakdownSpin"].normalizedTime, 360f), 0f);
	}
}
