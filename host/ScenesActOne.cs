// What the ActOne levels hold beyond the managers (Scenes.cs): their staging scripts, built as the scene
// would hold them (a level's console: ScenesExtras.cs).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ScenesActOne
{
	public static void Register()
	{
		Scenes.LevelContents["GasStation"] = GasStation;
		Scenes.LevelContents["MarquezFarm"] = MarquezFarm;
		Scenes.LevelContents["ElkhornValleyIntro"] = ElkhornValleyIntro;
		Scenes.LevelContents["ElkhornValleyOutro"] = () => ElkhornValleyWayOut("Truck", "Leave");
		Scenes.LevelContents["ElkhornMineRemains"] = () => ElkhornValleyWayOut("Way out", "Leave");
		Scenes.LevelContents["ElkhornMinePortal"] = ElkhornMinePortal;
		Scenes.LevelContents["ElkhornMine"] = ElkhornMine;
		Scenes.LevelContents["ElkhornMine"] += ElkhornMineParts;
		Scenes.LevelContents["DemoRoomA"] = DemoRoomA;
		EngineHost.RegisterScene("IGFDemoEndingScene", IGFDemoEndingScene);
	}

	// ---- pieces the levels share ----

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = Scenes.Make(name, parent);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>The clip's animation events, as the asset holds them: function names at times in the clip.</summary>
	static void Events(Animation animation, string state, params object[] functionsAndTimes)
	{
		for (int i = 0; i < functionsAndTimes.Length; i += 2)
			animation[state].clip.AddEvent(new AnimationEvent { functionName = (string)functionsAndTimes[i], time = (float)functionsAndTimes[i + 1] });
	}

	/// <summary>A walking character: agent, idle/walk/run states (after any states given first, as the platform
	/// movement takes the last state of each suffix), platform movement, point of interest.</summary>
	public static CharacterManager Character(string name, string prefix, float x = 0, float y = 0, float z = 0, params string[] firstStates)
	{
		var go = Obj(name, null, x, y, z);
		// The body is on the layer the cursor's raycast ignores, so clicks pass it.
		go.layer = 2;
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<BoxCollider>();
		Scenes.Anim(go, 1f, firstStates.Concat(new[] { prefix + "Idle", prefix + "Walk", prefix + "Run" }).ToArray());
		go.AddComponent<CharacterPlatformMovement>();
		go.AddComponent<CharacterPointOfInterest>();
		go.AddComponent<CharacterFollower>();
		var manager = go.AddComponent<CharacterManager>();
		manager.focus = Obj("Focus", go, x, y + 1.5f, z).transform;
		return manager;
	}

	/// <summary>The click-to-move marker following the given agent.</summary>
	public static Marker Marker(NavMeshAgent follower)
	{
		var go = Obj("Marker");
		go.tag = "Marker";
		go.layer = 2;
		Prefabs.Blank("StakeHalo", go);
		// The marker's line art: the ring, the stake driven in where it drops, the horseshoe thrown at it and the arrow.
		Prefabs.Blank("Ring", go).AddComponent<MarkerRing>();
		Prefabs.Blank("Stake", go).AddComponent<MarkerStake>();
		Prefabs.Blank("Horseshoe", go).AddComponent<MarkerHorseshoe>();
		Prefabs.Blank("Arrow", go).AddComponent<MarkerArrow>();
		// The drop's clip sounds the stake's hit, then the horseshoe's.
		Events(Scenes.Anim(go, 1f, "Marker", "MarkerHit"), "Marker", "OnStakeHit", 0.2f, "OnHorseshoeHit", 0.5f);
		Scenes.Trigger(go);
		go.AddComponent<AudioSource>();
		var marker = go.AddComponent<Marker>();
		marker.follower = follower;
		return marker;
	}

	/// <summary>A camera control looking at a point, at its starting weight.</summary>
	static void View(GameObject go, Vector3 lookAt, float weight)
	{
		go.transform.LookAt(lookAt);
		go.AddComponent<CameraControl>().weight = weight;
	}

	static CameraRig Rig(GameObject go, params string[] controls)
	{
		foreach (var control in controls) Obj(control, go).AddComponent<CameraControl>();
		return go.AddComponent<CameraRig>();
	}

	static void Activate(params GameObject[] objects)
	{
		foreach (var go in objects) go.SetActive(true);
	}

	// ---- GasStation ----

	public static void GasStation()
	{
		var station = Obj("GasStation");
		foreach (var part in new[] { "Underground", "UndergroundLights", "UndergroundLines", "Horsehead", "HorseheadBase",
			"NeonsignLines", "EntranceGlow", "DuskSun", "DuskSunGlow", "DuskSky", "DuskTrees", "DuskClouds", "NightTrees",
			"ComputerGlow", "Tv", "TvAntenna", "WarpGlow" })
			Prefabs.Blank(part, station);
		Obj("CanopyLight", station).AddComponent<Light>();
		var stationAnimation = Scenes.Anim(station, 5f, "GasStationDusk", "GasStationNight", "GasStationBasement", "GasStationDuskBasement",
			"GasStationNightBasement", "GasStationDialog", "GasStationPower");
		Events(stationAnimation, "GasStationDusk", "OnDusk", 5f);
		Events(stationAnimation, "GasStationNight", "OnNight", 5f);
		Events(stationAnimation, "GasStationBasement", "OnBasement", 0f);
		// The moves between surface and basement run 1 s clips at a fifth of their speed: 5 s, the staircase's warp time.
		// So does the power's, which lifts GasStation's power from 0 to 1 (its ends stop it).
		foreach (var part in new[] { "DuskBasement", "NightBasement", "Dialog", "Power" })
		{
			float length = part.EndsWith("Basement") || part == "Power" ? 1f : 5f;
			stationAnimation["GasStation" + part].clip.length = length;
			Events(stationAnimation, "GasStation" + part, "On" + part + "Start", 0f, "On" + part + "End", length);
		}
		stationAnimation["GasStationPower"].clip.SetCurve("", typeof(GasStation), "power", AnimationCurve.Linear(0, 0, 1, 1));
		station.AddComponent<GasStation>();

		var traffic = Obj("GasStationTraffic");
		Prefabs.Blank("VehicleShadow", traffic);
		Obj("Vehicle", traffic).AddComponent<AudioSource>().clip = new AudioClip("vehicle-pass", 4f);
		Scenes.Anim(traffic, 4f, "GasStationTrafficLeftToRight", "GasStationTrafficRightToLeft");
		traffic.AddComponent<GasStationTraffic>().vehicles = new[] {
			new GasStationVehicle { body = Prefabs.Blank("Car", traffic), wheels = Prefabs.Blank("CarWheels", traffic), glare = Prefabs.Blank("CarGlare", traffic) }
		};

		var truck = Obj("GasStationTruck");
		var truckTop = Obj("TruckTop", Obj("Truck", truck));
		Prefabs.Blank("TruckBody", truckTop);
		Prefabs.Blank("TruckLights", truckTop);
		Prefabs.Blank("TruckLines", truckTop);
		Prefabs.Blank("TruckWheels", truck.transform.Find("Truck").gameObject);
		var truckAnimation = Scenes.Anim(truck, 6f, "GasStationTruckEnter");
		truckAnimation.playAutomatically = false;
		Events(truckAnimation, "GasStationTruckEnter", "OnTruckStart", 0f, "OnTruckStop", 5.5f);
		truck.AddComponent<GasStationTruck>();

		var joseph = Obj("GasStationJoseph");
		var josephModel = Obj("Joseph", joseph);
		Prefabs.Blank("JosephBody", josephModel);
		var bone = Obj("JosephArmature", josephModel);
		foreach (var b in new[] { "root", "hip", "torso", "chest", "head" }) bone = Obj(b, bone);
		Prefabs.Blank("glasses", bone);
		joseph.AddComponent<GasStationJoseph>();

		// Joseph's lamp brightens while Conway is near him: its trigger box spans where Joseph is talked to and where
		// the companions wait by him.
		var josephLamp = Obj("JosephLamp");
		josephLamp.layer = 2;
		var josephLampBox = Scenes.Trigger(josephLamp);
		josephLampBox.size = new Vector3(4, 3, 3);
		josephLampBox.center = new Vector3(-1, 0, 2.5f);
		Prefabs.Blank("Lamp", josephLamp);
		Prefabs.Blank("LampFlare", josephLamp);
		Prefabs.Blank("LampLines", josephLamp);
		Obj("LampLight", josephLamp).AddComponent<Light>();
		josephLamp.AddComponent<JosephLamp>();

		// The lamp button sits in the screen's lower right corner; its trigger box is in viewport units.
		var lampButton = Prefabs.Blank("LampAction", null);
		lampButton.transform.position = new Vector3(0.9f, 0.1f, 0);
		var lampTrigger = lampButton.AddComponent<GUITrigger>();
		lampTrigger.screenSpace = true;
		lampTrigger.offset = new Vector2(-0.04f, -0.04f);
		lampTrigger.extents = new Vector2(0.08f, 0.08f);
		var lampAction = lampButton.AddComponent<GasStationLampAction>();

		var rig = Obj("GasStationCameraRig");
		// The surface view rides on the camera actor, which trails Conway.
		var cameraActor = Obj("Actor", rig);
		cameraActor.AddComponent<CameraActor>();
		Obj("IntroHint", rig).AddComponent<BoxCollider>();
		var rigAnimation = Scenes.Anim(rig, 5f, "GasStationCameraRigSky", "GasStationCameraRigBasement");
		rigAnimation.playAutomatically = false;
		rigAnimation["GasStationCameraRigSky"].clip.length = 1f;
		Events(rigAnimation, "GasStationCameraRigSky", "OnSky", 0f, "OnTruck", 0.5f, "OnLand", 1f);
		rigAnimation["GasStationCameraRigBasement"].clip.length = 1f;
		Events(rigAnimation, "GasStationCameraRigBasement", "OnSurface", 0f, "OnBasement", 1f);
		Rig(rig, "Sky", "Basement");
		var surface = Obj("Surface", cameraActor).AddComponent<CameraControl>();
		surface.weight = 1;
		// The clip carries the camera between the surface view and the basement view (its ends cut to them).
		rigAnimation["GasStationCameraRigBasement"].clip.AddEvent(new AnimationEvent { functionName = "Activate", stringParameter = "Surface", time = 0f });
		rigAnimation["GasStationCameraRigBasement"].clip.AddEvent(new AnimationEvent { functionName = "Activate", stringParameter = "Basement", time = 1f });
		var surfaceView = surface.transform;
		surfaceView.localPosition = new Vector3(0, 10, -10);
		surfaceView.LookAt(cameraActor.transform.position);
		var basementView = rig.transform.Find("Basement");
		basementView.position = new Vector3(0, -2, -6);
		basementView.LookAt(new Vector3(0, -6, 5));
		rig.AddComponent<GasStationCameraRig>();

		var conway = Obj("GasStationConway");
		conway.tag = "Player";
		// The cursor's clicks pass through Conway to what he stands at.
		conway.layer = 2;
		var agent = conway.AddComponent<NavMeshAgent>();
		conway.AddComponent<BoxCollider>();
		var conwayAnimation = Scenes.Anim(conway, 1f, "GasStationConwayLamp", "ConwayIdle", "ConwayWalk", "ConwayRun",
			"ConwayLedgeDrop", "ConwayLedgeLand", "ConwayLedgeJump", "ConwayLedgeClimb", "ConwayIdleLamp", "ConwayWalkLamp", "ConwayRunLamp");
		Footfalls(conwayAnimation, "Conway");
		// The lamp clip's ends call the movement, which lays the lamp-carrying gait over the plain one.
		Events(conwayAnimation, "GasStationConwayLamp", "OnLampStart", 0f, "OnLampEnd", 1f);
		conway.AddComponent<GasStationConwayPlatformMovement>();
		conway.AddComponent<AudioSource>();
		conway.AddComponent<AudioReverbFilter>();
		conway.AddComponent<GasStationConwayFootsteps>().footstepCollections = ConwaySteps();
		conway.AddComponent<GasStationConwayLedgeMovement>();
		var hand = Obj("ConwayHand", conway).AddComponent<Rigidbody>();
		var conwayLamp = Obj("ConwayLamp", conway);
		conwayLamp.AddComponent<CharacterJoint>().connectedBody = hand;
		Obj("LampLight", conwayLamp).AddComponent<Light>();
		Prefabs.Blank("LampFlare", conwayLamp);
		conwayLamp.AddComponent<GasStationConwayLamp>();
		conway.AddComponent<GasStationConway>();

		var lineLight = Obj("LineLightGlobal");
		lineLight.AddComponent<LineLightGlobal>();
		var marker = Marker(agent).gameObject;

		var basement = Scenes.Place("WaypointBasement", new Vector3(0, -6, 4));
		Scenes.Place("WaypointTruck", new Vector3(-6, 0, -2));
		Scenes.Place("WaypointInitial", new Vector3(-4, 0, 0));
		Scenes.Place("WaypointDogInitial", new Vector3(-5, 0, 1));
		var hound = Obj("Hound", null, -5, 0, 1);
		hound.AddComponent<NavMeshAgent>();
		hound.AddComponent<Hound>();
		var ground = Obj("Ground");
		var groundBox = ground.AddComponent<BoxCollider>();
		groundBox.size = new Vector3(60, 1, 60);
		groundBox.center = new Vector3(0, -0.5f, 0);
		ground.AddComponent<MarkerTrigger>();

		var entrance = Obj("ActorEntrance", null, 2, 0, 0);
		entrance.layer = 2;
		Scenes.Trigger(entrance).size = new Vector3(3, 2, 3);
		Scenes.Actor(entrance, "Entrance");
		var stairs = entrance.AddComponent<GasStationStaircaseAction>();
		stairs.action = "Go downstairs";
		stairs.movePlayer = false;
		stairs.waypointBasement = basement;
		stairs.lampAction = lampAction;
		// The basement is dark: the way down opens once Joseph has handed over his lamp.
		stairs.condition = "met-joseph";

		// The way back up, beside the foot of the basement stairs.
		var basementStairs = Obj("ActorBasementStairs", null, -2.5f, -6, 1.5f);
		basementStairs.layer = 2;
		Scenes.Trigger(basementStairs).size = new Vector3(3, 3, 3);
		Scenes.Actor(basementStairs, "Stairs");
		var upstairs = basementStairs.AddComponent<GasStationStaircaseAction>();
		upstairs.action = "Go upstairs";
		upstairs.movePlayer = false;
		upstairs.waypointEntrance = Scenes.Place("WaypointEntrance", new Vector3(2, 0, -1));
		upstairs.lampAction = lampAction;

		// The truck, parked by the pumps, takes Conway back to the road.
		var truckActor = Obj("ActorTruck", null, -7, 0, -2.5f);
		truckActor.layer = 2;
		Scenes.Trigger(truckActor).size = new Vector3(3, 3, 3);
		Scenes.Actor(truckActor, "Truck");
		var leave = truckActor.AddComponent<SwitchToOverworldAction>();
		leave.action = "Leave";
		leave.movePlayer = false;
		leave.currentOverworldLocationName = "GasStation";
		leave.leavingAreaFlagName = "left-gas-station";

		var sounds = Obj("GasStationSounds").AddComponent<GasStationSounds>();
		sounds.surfaceAmbience = new AudioClip("gas-station-surface", 30f);
		sounds.basementPowerOnSounds = new AudioClip("gas-station-basement-power", 30f);
		sounds.ambientMusic = new AudioClip("gas-station-music", 120f);

		// Joseph by the pumps: his conversation, the story of the way down (the road's traffic and the surface's sounds
		// hold off while he tells it), hands Conway the lamp.
		Scenes.Place("ActorJosephStand", new Vector3(0, 0, 3));
		var talkJoseph = Talker("ActorJoseph", "Joseph", -1, 0, 2, "Talk", Conversation("GasStationJoseph",
			"<conversation endingEvent=\"end-hallway-story,indicate-basement-door\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Joseph\" pause=\"false\" event=\"start-hallway-story\">The power's out. Breaker's in the basement, down the hallway past the shop.</line>" +
			"<line speaker=\"Joseph\" event=\"joseph-hands-light-to-conway\">Take this lamp.</line>" +
			"<setGameVar name=\"met-joseph\" value=\"true\"/></scene></conversation>"));

		// The basement: its floor, the gamers at their table and the breaker box.
		var basementFloor = Obj("BasementFloor", null, 0, -6, 4);
		var basementBox = basementFloor.AddComponent<BoxCollider>();
		basementBox.size = new Vector3(20, 1, 12);
		basementBox.center = new Vector3(0, -0.5f, 0);
		basementFloor.AddComponent<MarkerTrigger>();
		var gamers = Obj("GasStationGamers");
		foreach (var gamer in new[] { "BedquiltBen", "BedquiltBob", "BedquiltEmily" }) Prefabs.Blank(gamer, gamers);
		var table = Obj("GasStationGamers", gamers);
		Prefabs.Blank("GamerTable", table).SetActive(false);
		Prefabs.Blank("GamerTableLines", table).SetActive(false);
		gamers.AddComponent<GasStationGamers>();
		var talkGamers = Talker("ActorGamers", "Gamers", -4, -6, 6, "Talk", Conversation("GasStationGamers",
			"<conversation><scene name=\"intro\" nextScene=\"end\"><line speaker=\"Emily\" event=\"met-gamers\">Want to play? We're missing a die.</line>" +
			"<setGameVar name=\"met-gamers\" value=\"true\"/></scene></conversation>"));
		var breaker = Talker("ActorBreaker", "Breaker box", 5, -6, 6, "Reset", Conversation("GasStationBreaker",
			"<conversation endingEvent=\"reset-circuit-breaker\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Conway\">(Conway flips the breaker. The lights come on upstairs.)</line></scene></conversation>"));

		// The gamers' die lies at the foot of the basement stairs.
		var die = Obj("ActorD20", null, 0, -6, 4);
		die.layer = 2;
		Scenes.Trigger(die).size = new Vector3(3, 3, 3);
		var d20 = die.AddComponent<GasStationD20>();
		d20.actor = Scenes.Actor(die, "Die");
		var pickUp = die.AddComponent<EventAction>();
		pickUp.action = "Pick up";
		pickUp.eventName = "grab-d20";
		pickUp.movePlayer = false;
		pickUp.triggerOnce = true;
		pickUp.condition = "met-gamers";
		d20.die = Prefabs.Blank("Die", die).transform;

		// The level's start (a frame in, once every Start has listened) and the hold on the companions (Shannon, once she
		// has come along) until Conway is back up from the basement, where they wait by Joseph.
		station.AddComponent<GasStationIntroduction>();
		var shannon = Character("ShannonCompanion", "Shannon", -3, 0, -1);
		var companion = shannon.gameObject.AddComponent<CharacterCompanion>();
		companion.condition = "shannon-companion";
		companion.target = conway.AddComponent<CharacterManager>();
		var companions = Obj("GasStationCompanions");
		companions.AddComponent<GasStationCompanions>();
		// Joseph's glasses, the lamp button's icon and the hound's outline over its armature.
		bone.transform.Find("glasses").gameObject.AddComponent<JosephGlasses>();
		var lampLines = Prefabs.Blank("LampActionLines", lampButton);
		lampLines.transform.position = lampButton.transform.position;
		lampLines.transform.localScale = new Vector3(0.08f, 0.08f, 1);
		lampLines.AddComponent<GasStationLampActionLines>().screenSpace = true;
		HoundArmature(Obj("HoundArmature", hound, -5, 0, 1));
		var houndLines = Scenes.Make("HoundLines", hound);
		houndLines.AddComponent<MeshRenderer>().material = new Material("blank");
		houndLines.AddComponent<HoundLines>();

		// The shop's door: near it the entrance glows; the cursor on it brightens the glow, a click drops the marker
		// in the doorway, and standing there takes Conway down (the foot of the basement stairs, back up).
		var door = Obj("GasStationEntrance", null, 5, 0, 1);
		var doorway = Scenes.Trigger(door);
		doorway.size = new Vector3(1, 2, 1);
		doorway.center = new Vector3(0, 0.5f, 0);
		door.AddComponent<GasStationEntrance>();
		Scenes.Place("GasStationStaircase", new Vector3(-2.5f, -6, 1.5f));
		var entranceArea = Obj("GasStationEntranceArea", null, 3, 0, 0);
		entranceArea.layer = 2;
		Scenes.Trigger(entranceArea).size = new Vector3(8, 3, 6);
		entranceArea.AddComponent<GasStationEntranceArea>();
		// The pumps, where the barricade's nav layer opens to Conway once the die is found.
		var barricade = Obj("GasStationBarracade", null, -7, 0, -2.5f);
		barricade.layer = 2;
		Scenes.Trigger(barricade).size = new Vector3(5, 3, 5);
		barricade.AddComponent<GasStationBarracade>();

		// The basement's engine, which runs with the power, and its sign, legible by lamplight.
		var engine = Obj("GasStationEngine", null, 7, -6, 8);
		Prefabs.Blank("UndergroundEngine", engine);
		Scenes.Anim(engine, 2f, "GasStationEngineRun");
		engine.AddComponent<GasStationEngine>();
		var sign = Talker("ActorBasementSign", "Sign", -8, -6, 10, "Read", Conversation("GasStationBasementSign",
			"<conversation><scene name=\"intro\" nextScene=\"end\"><line speaker=\"Conway\">(A sign: the gamers' table, this way.)</line></scene></conversation>"));
		sign.AddComponent<GasStationBasementSign>();
		// The computer in the basement wakes with the power; its screen glows while Conway uses it.
		var computer = Talker("ActorComputer", "Computer", 6, -6, 2, "Use", Conversation("GasStationComputer",
			"<conversation><scene name=\"intro\" nextScene=\"end\"><line speaker=\"Conway\">(The screen scrolls: a cave, a lamp, a road.)</line></scene></conversation>"));
		computer.GetComponent<DialogAction>().oneTimeOnly = false;
		computer.AddComponent<GasStationComputer>();
		var computerMarker = Prefabs.Blank("ActorComputerMarker", null);
		computerMarker.transform.position = computer.transform.position;
		// Carrington waits by the pumps once Conway has left the station and come back, and Joseph keeps quiet until they've met.
		var carrington = Talker("GasStationCarrington", "Carrington", 1, 0, 4, "Talk", Conversation("GasStationCarrington",
			"<conversation endingEvent=\"meet-carrington\"><scene name=\"intro\" nextScene=\"end\"><line speaker=\"Carrington\">(Carrington nods to Conway.)</line>" +
			"<setGameVar name=\"met-carrington\" value=\"true\"/></scene></conversation>"));
		carrington.AddComponent<GasStationCarrington>().josephActor = talkJoseph.GetComponent<Actor>();

		Activate(station, traffic, truck, joseph, josephLamp, lampButton, rig, conway, lineLight, marker, ground, entrance, die, hound,
			talkJoseph, basementFloor, gamers, talkGamers, breaker, basementStairs, truckActor, sounds.gameObject, shannon.gameObject, companions, door, entranceArea,
			barricade, engine, sign, computer, computerMarker, carrington);
	}

	/// <summary>The hound's bones, as its model holds them: tail, four legs of five bones each, neck and ears.</summary>
	static void HoundArmature(GameObject armature)
	{
		var root = Scenes.Make("Root", armature);
		var hip = Scenes.Make("Hip", root);
		root.transform.localPosition = hip.transform.localPosition = Vector3.zero;
		var torso = Scenes.Make("Torso", root);
		torso.transform.localPosition = new Vector3(0, 0, 0.6f);
		Chain(hip, 0, 0, -0.2f, "Tail1", "Tail2", "Tail3", "Tail4");
		foreach (var side in new[] { "L", "R" })
		{
			Chain(hip, side == "L" ? -0.1f : 0.1f, -0.12f, 0, "BackLeg1_" + side, "BackLeg2_" + side, "BackLeg3_" + side, "BackLeg4_" + side, "BackLeg5_" + side);
			Chain(torso, side == "L" ? -0.1f : 0.1f, -0.12f, 0, "FrontLeg1_" + side, "FrontLeg2_" + side, "FrontLeg3_" + side, "FrontLeg4_" + side, "FrontLeg5_" + side);
		}
		var neck = Scenes.Make("Neck", torso);
		neck.transform.localPosition = new Vector3(0, 0.2f, 0.2f);
		Chain(neck, -0.05f, 0.1f, 0, "Ear_L", "EarTip_L");
		Chain(neck, 0.05f, 0.1f, 0, "Ear_R", "EarTip_R");
	}

	/// <summary>A chain of bones under the parent, each a step on from the last.</summary>
	static void Chain(GameObject parent, float dx, float dy, float dz, params string[] bones)
	{
		foreach (var name in bones)
		{
			var bone = Scenes.Make(name, parent);
			bone.transform.localPosition = new Vector3(dx, dy, dz);
			parent = bone;
		}
	}

	/// <summary>An actor whose trigger the player walks into (clicks pass through it to the ground), with one conversation.</summary>
	static GameObject Talker(string name, string label, float x, float y, float z, string action, TextAsset conversation)
	{
		var go = Obj(name, null, x, y, z);
		go.layer = 2;
		Scenes.Trigger(go).size = new Vector3(3, 3, 3);
		Scenes.Actor(go, label);
		var talk = go.AddComponent<DialogAction>();
		talk.action = action;
		talk.movePlayer = false;
		talk.oneTimeOnly = true;
		talk.conversation = conversation;
		return go;
	}

	// ---- MarquezFarm ----

	/// <summary>Conway as every act one level has him: walking, limping, with footsteps on two grounds.</summary>
	static CharacterManager Conway(string name, float x = 0, float y = 0, float z = 0)
	{
		var conway = Character(name, "Conway", x, y, z, "ConwayLimpIdle", "ConwayLimpWalk");
		conway.tag = "Player";
		conway.gameObject.AddComponent<ConwayLimp>();
		conway.gameObject.AddComponent<AudioSource>();
		conway.gameObject.AddComponent<CharacterFootsteps>().footstepCollections = ConwaySteps();
		Footfalls(conway.animation, "Conway");
		return conway;
	}

	static List<CharacterFootstepCollection> ConwaySteps()
	{
		return new List<CharacterFootstepCollection> {
			new CharacterFootstepCollection { name = "Grass", sounds = new[] { new AudioClip("step-grass", 0.3f) } },
			new CharacterFootstepCollection { name = "Wood", sounds = new[] { new AudioClip("step-wood", 0.3f) } },
		};
	}

	/// <summary>The walk and run clips loop and call OnFootstep at each footfall, as the clip assets hold them.</summary>
	static void Footfalls(Animation animation, string prefix)
	{
		foreach (var gait in new[] { "Walk", "Run" })
		{
			animation[prefix + gait].wrapMode = WrapMode.Loop;
			foreach (float foot in new[] { 0.25f, 0.75f })
				animation[prefix + gait].clip.AddEvent(new AnimationEvent { functionName = "OnFootstep", time = foot, stringParameter = gait });
		}
	}

	static TextAsset Conversation(string name, string xml)
	{
		return new TextAsset(xml) { name = name };
	}

	public static void MarquezFarm()
	{
		var farm = Obj("MarquezFarm");
		var house = Obj("MarquezFarmHouse", farm);
		Obj("RockingChair", house);
		Obj("Car", house);
		Prefabs.Blank("TvImageDetail", house);
		var backdrop = Obj("MarquezFarmBackdrop", farm);
		Obj("WindmillBladesLines", Obj("WindmillPivot", Obj("WindmillTowerLines", backdrop)));
		Prefabs.Blank("Mist", backdrop);
		var farmTruck = Obj("Truck", Obj("MarquezFarmForeground", farm));
		Obj("TruckBody", farmTruck);
		Obj("TruckGlow", farmTruck);
		Scenes.Anim(farmTruck, 8f, "MarquezFarmTruckEnteringCave");
		Obj("MarquezFarmCameraBackdrop", farm).AddComponent<Camera>();
		// The scene clip is scrubbed, never played: it holds at its ends.
		Scenes.Anim(farm, 1f, "MarquezFarm", "MarquezFarmLightswitch", "MarquezFarmHouseTv")["MarquezFarm"].wrapMode = WrapMode.ClampForever;
		farm.AddComponent<MarquezFarm>();
		var farmSounds = farm.AddComponent<MarquezFarmSounds>();
		farmSounds.roadClip = new AudioClip("road", 30f);
		farmSounds.frogsClip = new AudioClip("frogs", 30f);
		farmSounds.owlsClip = new AudioClip("owls", 30f);
		farmSounds.droneClip = new AudioClip("drone", 30f);
		farmSounds.ambientMusic = new AudioClip("farm-music", 120f);

		var conway = Conway("Conway", 0, 0, 10);
		States(conway.animation, "MarquezFarmConwayIdleTv", "MarquezFarmConwayWalkTv", "MarquezFarmConwayRunTv");
		var farmConway = conway.gameObject.AddComponent<MarquezFarmConway>();
		farmConway.tv = Prefabs.Blank("ConwayTv", conway.gameObject).transform;
		farmConway.tvLines = Prefabs.Blank("ConwayTvLines", conway.gameObject).transform;
		Obj("root", Obj("ConwayArmature", conway.gameObject, 0, 0, 10), 0, 0, 10);
		// The stair clips hold their last frame until the action lets them go.
		foreach (var walk in new[] { "MarquezFarmConwayWalkUp", "MarquezFarmConwayWalkDown", "MarquezFarmConwayWalkUpTv", "MarquezFarmConwayWalkDownTv" })
			Clamped(conway.animation, walk, 3f);
		var marker = Marker(conway.GetComponent<NavMeshAgent>()).gameObject;

		// The path down the hill: walking it scrubs the scene clip from its start toward the porch.
		var rail = Obj("CameraRailHill", null, 0, 0, -12);
		rail.layer = 2;
		var railBox = Scenes.Trigger(rail);
		railBox.size = new Vector3(4, 4, 16);
		railBox.center = new Vector3(0, 0, 8);
		var hillRail = rail.AddComponent<MarquezFarmCameraRail>();
		hillRail.direction = new Vector3(0, 0, 16);
		hillRail.startTime = 0.1f;
		hillRail.endTime = 0.5f;

		// The house stairs, west of the porch: up to the room with the window, and down again.
		// The way in: the house action ("House"), which, while Shannon helps Conway along, a stand-in for it holds back
		// until she has let go of him (then it goes on into the house).
		var upstairs = Stairs("ActorHouse", "House", MarquezFarmHouseActionMode.Enter, -6, 0, 12, Scenes.Place("StairsBottom", new Vector3(-6, 0, 12)),
			Scenes.Place("UpstairsLanding", new Vector3(-6, 3, 16)));
		upstairs.startTime = 0.72f;
		upstairs.endTime = 0.76f;
		var downstairs = Stairs("ActorStairsDown", "Go downstairs", MarquezFarmHouseActionMode.Exit, -6, 3, 16, Scenes.Place("StairsTop", new Vector3(-6, 3, 15)),
			Scenes.Place("StairsFoot", new Vector3(-6, 0, 11)));
		downstairs.startTime = 0.76f;
		downstairs.endTime = 0.72f;

		// The porch: walking onto it brings the clip toward the house.
		var porch = Obj("CameraTriggerPorch", null, 0, 0, 10);
		porch.layer = 2;
		Scenes.Trigger(porch).size = new Vector3(4, 4, 4);
		porch.AddComponent<MarquezFarmCameraTrigger>().time = 0.7f;

		var weaver = Obj("Weaver", null, 3, 0, 12);
		weaver.AddComponent<CharacterPointOfInterest>();
		// The Weaver, who talks once the light is on; her TV, which (with the set set up) takes Conway in to its screen
		// until she is gone.
		var actorWeaver = Obj("ActorWeaver", null, 3, 0, 12);
		Scenes.Actor(actorWeaver);
		var weaverTalk = actorWeaver.AddComponent<DialogAction>();
		weaverTalk.action = "Talk";
		weaverTalk.movePlayer = false;
		weaverTalk.oneTimeOnly = true;
		weaverTalk.conversation = Conversation("MarquezFarmWeaver", "<conversation><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Weaver\">You'll want to look at the TV before you go.</line></scene></conversation>");
		var actorTv = Obj("ActorTv", null, 4, 0, 16);
		actorTv.layer = 2;
		// (Setting the TV up leaves Conway at the window, in reach of its actors; this one's menu beside the tuning's.)
		Scenes.Trigger(actorTv).size = new Vector3(7, 3, 3);
		Scenes.Actor(actorTv, "Screen");
		var tvAction = actorTv.AddComponent<MarquezFarmTvAction>();
		tvAction.action = "Look";
		tvAction.movePlayer = false;
		tvAction.condition = "marquez-farm-lightswitch+!marquez-farm-weaver-gone";
		tvAction.startTime = 0.78f;
		tvAction.endTime = 0.8f;
		tvAction.conversation = Conversation("MarquezFarmTv", "<conversation endingEvent=\"marquez-farm-weaver-gone\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Weaver\">See? Keep your eyes on it.</line></scene></conversation>");
		tvAction.dialogPosition = actorTv.transform;
		// The light switch by the door.
		var lightswitch = Obj("ActorLightswitch", null, 3.5f, 0, 13.5f);
		lightswitch.layer = 2;
		Scenes.Trigger(lightswitch).size = new Vector3(2, 3, 2);
		Scenes.Actor(lightswitch, "Light switch");
		var flip = lightswitch.AddComponent<MarquezFarmLightswitch>();
		flip.action = "Switch on";
		flip.movePlayer = false;
		flip.condition = "!marquez-farm-lightswitch";
		flip.conversationFile = Conversation("MarquezFarmLightswitch", "<conversation endingEvent=\"marquez-farm-lightswitch\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Conway\">(The light comes on. Someone's in the chair.)</line></scene></conversation>");
		flip.conversationPosition = lightswitch.transform;

		var setup = Obj("ActorSetupTv", null, 1, 0, 16);
		setup.layer = 2;
		Scenes.Trigger(setup).size = new Vector3(3, 3, 3);
		Scenes.Actor(setup, "Window");
		var setupTv = setup.AddComponent<MarquezFarmSetupTvAction>();
		setupTv.action = "Set up the TV";
		setupTv.condition = "!marquez-farm-setuptv";
		setupTv.movePlayer = false;
		setupTv.endTime = 0.78f;
		setupTv.conwayTvPosition = Scenes.Place("ConwayTvPosition", new Vector3(1, 0, 16));
		setupTv.weaverTvPosition = Scenes.Place("WeaverTvPosition", new Vector3(2, 0, 16));

		var shannon = Character("ShannonCompanion", "Shannon", -1, 0, 10).gameObject;
		shannon.AddComponent<CharacterCompanion>().condition = "shannon-companion";
		// Shannon takes the stairs after Conway and goes to stand by the window upstairs.
		Clamped(shannon.GetComponent<Animation>(), "MarquezFarmShannonWalkUp", 2f);
		Clamped(shannon.GetComponent<Animation>(), "MarquezFarmShannonWalkDown", 2f);
		var shannonStairs = shannon.AddComponent<MarquezFarmStaircase>();
		shannonStairs.walkUpAnimationName = "MarquezFarmShannonWalkUp";
		shannonStairs.walkDownAnimationName = "MarquezFarmShannonWalkDown";
		shannonStairs.root = Obj("root", shannon, -1, 0, 10).transform;
		shannonStairs.upStartPosition = Scenes.Place("ShannonStairsUpStart", new Vector3(-7, 0, 12));
		shannonStairs.upEndPosition = Scenes.Place("ShannonStairsUpEnd", new Vector3(-7, 3, 16));
		shannonStairs.downStartPosition = Scenes.Place("ShannonStairsDownStart", new Vector3(-7, 3, 15));
		shannonStairs.downEndPosition = Scenes.Place("ShannonStairsDownEnd", new Vector3(-7, 0, 11));
		var houseShannon = Obj("MarquezFarmHouseShannon").AddComponent<MarquezFarmHouseShannon>();
		houseShannon.shannon = shannon.GetComponent<CharacterCompanion>();
		houseShannon.standPosition = Scenes.Place("ShannonUpstairsStand", new Vector3(-4, 3, 17));
		houseShannon.tvPoi = Scenes.Place("UpstairsWindow", new Vector3(-3, 4, 18));
		Scenes.Place("ActorLightswitchPosition", new Vector3(2, 0, 15));
		Scenes.Place("TopOfHill", new Vector3(0, 0, 0));
		var tuning = Obj("ShannonTuningTv", null, 1, 0, 13);
		Scenes.Anim(tuning, 1f, "MarquezFarmShannonTuningTvStop");
		var tuningLight = Obj("ShannonTuningTvLight", null, 1, 1, 13).AddComponent<Light>();
		// The set TV, in reach of where setting it up leaves Conway; Shannon tunes it once she is with him.
		var tune = Obj("ActorTuneTv", null, 1, 0, 13);
		tune.layer = 2;
		Scenes.Trigger(tune).size = new Vector3(8, 3, 8);
		Scenes.Actor(tune, "TV");
		var tuneTv = tune.AddComponent<MarquezFarmTuneTvAction>();
		tuneTv.action = "Tune the TV";
		tuneTv.condition = "shannon-companion+marquez-farm-setuptv";
		tuneTv.movePlayer = false;
		tuneTv.endTime = 0.8f;
		tuneTv.conwayTvPosition = setupTv.conwayTvPosition;
		tuneTv.shannonCompanion = shannon.GetComponent<CharacterCompanion>();
		tuneTv.shannonTuning = tuning.transform;
		tuneTv.shannonTuningLight = tuningLight;
		tuneTv.tuneTvDialogPosition = tuning.transform;
		// Her dial catches the cave and loses it, back to the barn, before she finds it ("There.": the act's end tunes it in).
		tuneTv.tuneTvDialog = Conversation("MarquezFarmTuneTv",
			"<conversation endingEvent=\"marquez-farm-enter-krz\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Shannon\" pause=\"false\" event=\"marquez-farm-tune-to-cave\">(She turns the dial. A cave drifts in over the barn.)</line>" +
			"<line speaker=\"Shannon\" pause=\"false\" event=\"marquez-farm-tune-to-barn\">(It slips away, back to the barn.)</line>" +
			"<line speaker=\"Shannon\">There.</line></scene></conversation>");

		var signal = Obj("MarquezFarmSignal");
		var farmSignal = signal.AddComponent<MarquezFarmSignal>();
		farmSignal.barnGameObjects = new List<GameObject> { Prefabs.Blank("Barn", signal) };
		farmSignal.caveGameObjects = new List<GameObject> { Prefabs.Blank("Cave", signal) };
		farmSignal.materialReplacements = new List<MarquezFarmSignalMaterialReplacement>();
		farmSignal.backdropLeaves = Prefabs.Blank("BackdropLeaves", signal).renderer;
		farmSignal.backdropBranches = Prefabs.Blank("BackdropBranches", signal).renderer;

		var ending = Obj("MarquezFarmEnterKrz");
		var sounds = ending.AddComponent<MarquezFarmEndingSounds>();
		sounds.tvChangeBackdropSound = new AudioClip("tv-change-backdrop", 10f);
		sounds.tvZoomBeginSound = new AudioClip("tv-zoom-begin", 5f);
		sounds.tvZoomBackgroundWhileTuningSound = new AudioClip("tv-zoom-tuning", 10f);
		sounds.tvBackgroundAfterTuningSound = new AudioClip("tv-after-tuning", 10f);
		var krz = ending.AddComponent<MarquezFarmEnterKrz>();
		krz.endTime = 0.9f;
		krz.shannonTuningTv = tuning.transform;
		krz.truck = farmTruck.transform;

		// The farm's ground, and the floor of the room upstairs.
		var upstairsFloor = Obj("UpstairsFloor", null, -6, 3, 16);
		var floorBox = upstairsFloor.AddComponent<BoxCollider>();
		floorBox.size = new Vector3(6, 1, 6);
		floorBox.center = new Vector3(0, -0.5f, 0);
		upstairsFloor.AddComponent<MarkerTrigger>();
		Activate(farm, conway.gameObject, marker, porch, Ground(60), upstairsFloor, weaver, actorWeaver, actorTv, setup, shannon, tuning,
			tuningLight.gameObject, tune, signal, ending, rail, upstairs.gameObject, downstairs.gameObject, houseShannon.gameObject, lightswitch);
		MarquezFarmParts(conway, shannon.GetComponent<CharacterManager>(), upstairs.GetComponent<Actor>(), shannonStairs.root);
	}

	/// <summary>The farm's parts around the house: Shannon helping Conway down the hill (from the hilltop to the house,
	/// where the stand-in for the way in lets her go), the stairs' foot where the two pass each other, the band heard from
	/// the porch once the Weaver is gone, the figure crossing the foreground and a horse grazing.</summary>
	static void MarquezFarmParts(CharacterManager conway, CharacterManager shannon, Actor house, Transform shannonRoot)
	{
		States(conway.animation, "MarquezFarmConwayLimpIdleShannon", "MarquezFarmConwayLimpWalkShannon");
		States(shannon.animation, "MarquezFarmShannonLimpIdleConway", "MarquezFarmShannonLimpWalkConway");
		var helpZone = Obj("MarquezFarmShannonHelp", null, 0, 0, 0);
		helpZone.layer = 2;
		Scenes.Trigger(helpZone).size = new Vector3(4, 4, 2);
		var help = helpZone.AddComponent<MarquezFarmShannonHelp>();
		help.conway = conway;
		help.shannon = shannon;
		help.conwayRoot = conway.transform.Find("ConwayArmature/root");
		help.shannonRoot = shannonRoot;
		help.startpoint = Scenes.Place("ShannonHelpStart", new Vector3(0, 0, -1));
		help.endpoint = house.GetComponent<ActorAction>().playerPosition;
		var helpStairs = Obj("ActorStairsUp", null, house.transform.position.x, house.transform.position.y, house.transform.position.z);
		helpStairs.layer = 2;
		Scenes.Trigger(helpStairs).size = new Vector3(3, 3, 3);
		// (Its Start, which holds back the way in, comes before the actor's, which stills its actions until they run.)
		var letGo = helpStairs.AddComponent<MarquezFarmShannonHelpStairs>();
		Scenes.Actor(helpStairs, "Stairs");
		letGo.action = "Go upstairs";
		letGo.movePlayer = false;
		letGo.realActor = house;

		var avoidance = Obj("MarquezFarmAvoidance", null, -6, 0, 11.5f);
		avoidance.layer = 2;
		Scenes.Trigger(avoidance).size = new Vector3(4, 4, 3);
		avoidance.AddComponent<MarquezFarmAvoidance>();

		var band = Obj("BedquiltRamblers", null, 0, 0, 6);
		band.layer = 2;
		Scenes.Trigger(band).size = new Vector3(8, 4, 2);
		band.AddComponent<AudioSource>().clip = new AudioClip("bedquilt-ramblers", 180f);
		band.AddComponent<AudioReverbFilter>();
		band.AddComponent<AudioHighPassFilter>();
		band.AddComponent<MarquezFarmBedquiltRamblersTrigger>();

		// The figure: its clip runs half way, holds, then on to its end and back to the start.
		var figure = Obj("ForegroundFigure", null, -10, 0, -5);
		Prefabs.Blank("WeaverBody", figure);
		Events(Scenes.Anim(figure, 10f, "MarquezFarmForegroundFigure"), "MarquezFarmForegroundFigure", "OnStart", 0f, "OnHalfway", 5f, "OnEnd", 10f);
		figure.AddComponent<MarquezFarmForegroundFigure>();
		var yard = Obj("ForegroundFigureTrigger", null, 0, 0, 2);
		yard.layer = 2;
		Scenes.Trigger(yard).size = new Vector3(30, 4, 20);
		yard.AddComponent<MarquezFarmForegroundFigureTrigger>();

		var horse = Obj("Horse", null, 10, 0, 5);
		var horseRoot = Scenes.Make("Root", Obj("HorseArmature", horse, 10, 0, 5));
		horseRoot.transform.localPosition = Vector3.zero;
		Chain(horseRoot, 0, 0, 0.8f, "Torso", "Neck1");
		Chain(horseRoot, 0, 0, -0.8f, "Hip", "Tail1");
		Scenes.Anim(horse, 4f, "MarquezHorseIdle", "MarquezHorseGrazing", "MarquezHorseTailwag", "MarquezHorseTailflick1", "MarquezHorseTailflick2");
		var grazing = horse.AddComponent<MarquezFarmHorse>();
		grazing.offset = 1;
		grazing.speed = 1;
		Activate(helpZone, helpStairs, avoidance, band, figure, yard, horse);
	}

	/// <summary>More states on a character's Animation, as its clips hold them.</summary>
	static void States(Animation animation, params string[] states)
	{
		foreach (var state in states) animation.AddClip(new AnimationClip { length = 1f, name = state }, state);
	}

	static void Clamped(Animation animation, string state, float length)
	{
		animation.AddClip(new AnimationClip { length = length, name = state }, state);
		animation[state].wrapMode = WrapMode.ClampForever;
	}

	/// <summary>A flight of the house stairs: its actor, where the climb starts and where it leaves Conway.</summary>
	static MarquezFarmHouseAction Stairs(string name, string label, MarquezFarmHouseActionMode mode, float x, float y, float z,
		Transform start, Transform end)
	{
		var go = Obj(name, null, x, y, z);
		go.layer = 2;
		Scenes.Trigger(go).size = new Vector3(3, 3, 3);
		Scenes.Actor(go, "Stairs");
		var stairs = go.AddComponent<MarquezFarmHouseAction>();
		stairs.action = label;
		stairs.mode = mode;
		stairs.movePlayer = false;
		stairs.playerPosition = start;
		stairs.endTransform = end;
		return stairs;
	}

	// ---- ElkhornValley: the road's end below the mine, and the ways back to the road ----

	/// <summary>Walkable ground with its MarkerTrigger, Conway on it and his marker.</summary>
	static void Walkable()
	{
		var ground = Ground(40);
		var conway = Conway("Conway", 0, 0, -4);
		Activate(ground, conway.gameObject, Marker(conway.GetComponent<NavMeshAgent>()).gameObject);
	}

	/// <summary>Flat walkable ground with its MarkerTrigger, its top at y 0.</summary>
	static GameObject Ground(float size)
	{
		var ground = Obj("Ground");
		var box = ground.AddComponent<BoxCollider>();
		box.size = new Vector3(size, 1, size);
		box.center = new Vector3(0, -0.5f, 0);
		ground.AddComponent<MarkerTrigger>();
		return ground;
	}

	/// <summary>An actor whose trigger the player walks into, with one action.</summary>
	static T Spot<T>(string name, string label, string action, float x, float z) where T : ActorAction
	{
		var go = Obj(name, null, x, 0, z);
		go.layer = 2;
		Scenes.Trigger(go).size = new Vector3(3, 3, 3);
		Scenes.Actor(go, label);
		var a = go.AddComponent<T>();
		a.action = action;
		a.movePlayer = false;
		go.SetActive(true);
		return a;
	}

	/// <summary>The valley where the truck stops: the path up to the mine's portal, whose conversation travels there.</summary>
	public static void ElkhornValleyIntro()
	{
		Walkable();
		var path = Spot<DialogAction>("ActorMinePath", "Mine", "Walk up", 0, 6);
		path.conversation = Conversation("ElkhornValleyPath",
			"<conversation><scene name=\"intro\" nextScene=\"travel:ElkhornMinePortal\"><line speaker=\"Conway\" pause=\"false\">The mine's up this path.</line></scene></conversation>");
		// Go: Conway walks to the foot of the path. Cross: the party goes over the creek to its far bank.
		var go = path.gameObject.AddComponent<TravelAction>();
		go.action = "Go";
		go.movePlayer = false;
		Spot<MoveAction>("ActorCreek", "Creek", "Cross", 4, 2).endpoint = Scenes.Place("CreekFarBank", new Vector3(7, 0, 3));
	}

	/// <summary>Where the mine lets Conway out (the valley, or the mine's remains): a way back to the road map.</summary>
	public static void ElkhornValleyWayOut(string label, string action)
	{
		Walkable();
		var leave = Spot<SwitchToOverworldAction>("ActorWayOut", label, action, 0, 6);
		leave.currentOverworldLocationName = "ElkhornValley";
	}

	// ---- ElkhornMinePortal ----

	public static void ElkhornMinePortal()
	{
		var conway = Conway("Conway", 20, 0, 0);
		var portalConway = conway.gameObject.AddComponent<ElkhornMinePortalConway>();
		var shannon = Character("Shannon", "Shannon", 0, 0, 2);
		States(shannon.animation, "ElkhornMineShannonIdleCellphone");
		var portalShannon = shannon.gameObject.AddComponent<ElkhornMinePortalShannon>();
		portalShannon.cellphone = Obj("Cellphone", shannon.gameObject).transform;
		var marker = Marker(conway.GetComponent<NavMeshAgent>()).gameObject;
		Scenes.Place("ConwayEnterPosition", new Vector3(6, 0, 0));
		Scenes.Place("ShannonLookAtStrangerPosition", new Vector3(2, 0, 1));
		Scenes.Place("ShannonArchPosition", new Vector3(0, 0, 4));
		Scenes.Place("ShannonCollapsePosition", new Vector3(-2, 0, 4));

		// The camera: a view trailing Conway on the actor, over it the shot of Shannon on the phone (held at
		// first), the encounter of the two and the arch.
		var rig = Obj("CameraRig");
		var cameraActor = Obj("Actor", rig, 20, 0, 0);
		cameraActor.AddComponent<CameraActor>();
		View(Obj("Follow", cameraActor, 20, 8, -12), cameraActor.transform.position, 1);
		View(Obj("Initial", rig, 0, 3, -6), new Vector3(0, 1, 2), 1);
		View(Obj("Encounter", rig, 4, 3, -6), new Vector3(3, 1, 1), 0);
		View(Obj("Arch", rig, 0, 4, -4), new Vector3(0, 1, 5), 0);
		rig.AddComponent<CameraRig>();
		var lineLight = Obj("LineLightGlobal");
		lineLight.AddComponent<LineLightGlobal>();

		var portal = Obj("ElkhornMinePortal");
		var paSounds = portal.AddComponent<ElkhornMinePortalPASounds>();
		paSounds.deadAirLoop = new AudioClip("pa-dead-air", 5f);
		var lights = portal.AddComponent<ElkhornMinePortalLights>();
		lights.player = conway.transform;
		lights.outside = Prefabs.Blank("Outside", portal).transform;
		lights.outsideLight = Obj("OutsideLight", portal).AddComponent<Light>();
		lights.insideForegroundLight = Obj("InsideForegroundLight", portal).AddComponent<Light>();
		lights.insideBackgroundLight = Obj("InsideBackgroundLight", portal).AddComponent<Light>();
		lights.outsideInsideRange = new Vector2(10, 0);
		lights.sounds = paSounds;
		var lantern = Obj("ConwayLantern", conway.gameObject).AddComponent<CharacterLantern>();
		lantern.lamp = Prefabs.Blank("Lamp", lantern.gameObject).transform;
		lantern.lampFlare = Prefabs.Blank("LampFlare", lantern.gameObject).transform;
		lantern.lampLines = Prefabs.Blank("LampLines", lantern.gameObject).transform;
		lantern.attachment = conway.transform;
		lantern.intensity = 1;
		lights.conwayLantern = lantern;

		var collapse = Scenes.Anim(portal, 10f, "ElkhornMinePortalCollapse");
		collapse.playAutomatically = false;
		Events(collapse, "ElkhornMinePortalCollapse", "OnCollapseStart", 0f, "OnCollapseKillLantern", 4f, "OnCollapseEnd", 9f);
		var p = portal.AddComponent<ElkhornMinePortal>();
		p.rubble = Obj("Rubble", portal).transform;
		p.rubbleShake = Obj("RubbleShake", portal).transform;
		p.mist = Prefabs.Blank("Mist", portal).transform;
		p.loudspeaker1 = Obj("Loudspeaker1", portal).transform;
		p.loudspeaker2 = Obj("Loudspeaker2", portal).transform;
		p.conway = conway;
		p.shannon = shannon;
		p.conwayUsingPA = Obj("ConwayUsingPA", null, 1, 0, 5);
		p.portalLights = lights;
		p.portalSounds = paSounds;
		p.elkhornConway = portalConway;
		p.elkhornShannon = portalShannon;
		// Shannon ends her call as the stranger comes up the road, and pockets the phone.
		p.introConversation = Conversation("ElkhornMinePortalIntro",
			"<conversation><scene name=\"intro\" nextScene=\"end\"><line speaker=\"Shannon\" pause=\"false\">Hello? Can you hear me?</line>" +
			"<line speaker=\"Shannon\" pause=\"false\" event=\"elkhorn-mine-portal-shannon-ends-call\">I'll call you back.</line>" +
			"<line speaker=\"Shannon\" event=\"elkhorn-mine-portal-shannon-pockets-phone\">(She pockets the phone.)</line></scene></conversation>");
		p.introConversationPosition = shannon.focus;
		p.introConversationDialogLineCount = 3;

		// Shannon, whose talk with the stranger makes them a party; her trigger reaches where Conway stops.
		var talkShannon = Obj("ActorShannon", shannon.gameObject, 0, 0, 2);
		talkShannon.layer = 2;
		Scenes.Trigger(talkShannon).size = new Vector3(10, 3, 10);
		Scenes.Actor(talkShannon, "Shannon");
		var meet = talkShannon.AddComponent<DialogAction>();
		meet.action = "Talk";
		meet.movePlayer = false;
		meet.oneTimeOnly = true;
		meet.condition = "!met-shannon";
		meet.conversation = Conversation("ElkhornMinePortalShannon",
			"<conversation endingEvent=\"elkhorn-mine-portal-met-shannon\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Shannon\">I'm Shannon. The mine's this way; I'll come along.</line>" +
			"<setGameVar name=\"met-shannon\" value=\"true\"/><setGameVar name=\"shannon-companion\" value=\"true\"/></scene></conversation>");

		// The loudspeaker under the arch: Conway's call comes on over the PA's dead air, the lights go out and the portal
		// falls in.
		var pa = Talker("ActorLoudspeaker", "Loudspeaker", 1, 0, 5, "Call", Conversation("ElkhornMinePortalPA",
			"<conversation endingEvent=\"elkhorn-mine-portal-lights-off,elkhorn-mine-portal-collapse\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Conway\" pause=\"false\" event=\"elkhorn-mine-portal-pa-on\">Hello? Anyone down there?</line>" +
			"<line speaker=\"Shannon\" pause=\"false\" event=\"elkhorn-mine-portal-conway-engages-pa\">Let me stand clear.</line>" +
			"<line speaker=\"Shannon\" event=\"elkhorn-mine-portal-shannon-moves-clear\">The lights...</line></scene></conversation>"));
		pa.GetComponent<DialogAction>().condition = "met-shannon";

		Activate(conway.gameObject, shannon.gameObject, marker, rig, lineLight, p.conwayUsingPA, portal, pa, Ground(60));
	}

	// ---- ElkhornMine ----

	public static void ElkhornMine()
	{
		var lineLight = Obj("LineLightGlobal");
		lineLight.AddComponent<LineLightGlobal>();

		// The rail runs along x; the tram body faces along it.
		var rig = Obj("ElkhornMineTram");
		var body = Obj("Tram", rig);
		body.transform.localEulerAngles = new Vector3(0, 90, 0);
		Obj("Chassis", rig);
		Obj("SpokesLeft", Obj("AxleLeft", rig));
		Obj("SpokesRight", Obj("AxleRight", rig));
		var mount = Obj("ShannonMount", body);
		var contact = Obj("Contact", body);
		var rails = Scenes.Anim(rig, 1f, "ElkhornMineTramRailAB", "ElkhornMineTramRailCD", "ElkhornMineTramRailEF");
		foreach (AnimationState rail in rails) rail.wrapMode = WrapMode.ClampForever;
		// Each rail's clip runs the tram along the rig's x over the rail's length (20), from +10 to -10.
		foreach (AnimationState rail in rails) rail.clip.SetCurve("Tram", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 10, 1, -10));
		rig.AddComponent<AudioSource>();
		var tram = rig.AddComponent<ElkhornMineTram>();
		tram.railLengthAB = tram.railLengthCD = tram.railLengthEF = 20;
		tram.maxSpeedRange = new Vector2(3, 3);
		tram.acceleration = 2;
		tram.railRangeAB = new Vector2(-5, 5);
		tram.railRangeCD = new Vector2(-8, 2);
		tram.railRangeEF = new Vector2(-2, 8);
		tram.cameraTransform = Camera.main.transform;
		var tramSounds = rig.AddComponent<ElkhornMineTramSounds>();
		tramSounds.tramStartSound = new AudioClip("tram-start", 1f);
		tramSounds.tramStopSound = new AudioClip("tram-stop", 1f);
		tramSounds.turntableSound = new AudioClip("turntable", 2f);

		var lamp = Obj("ElkhornMineTramLight", body);
		lamp.AddComponent<Light>();
		Scenes.Anim(lamp, 1f, "ElkhornMineTramLightDuck");
		var tramLight = lamp.AddComponent<ElkhornMineTramLight>();
		tramLight.tram = tram;
		tramLight.backlight = Prefabs.Blank("Backlight", lamp).transform;
		tramLight.secondaryLight = Obj("SecondaryLight", lamp).AddComponent<Light>();
		var lampSounds = lamp.AddComponent<ElkhornMineTramLightSounds>();
		lampSounds.tramLightSoundClip = new AudioClip("tram-light-hum", 5f);
		lampSounds.paDeadAirSound = new AudioClip("pa-dead-air", 5f);
		// The lamp's switch sits in the screen's lower right corner; its trigger box is in viewport units.
		var lampButton = Prefabs.Blank("TramLightAction", null);
		lampButton.transform.position = new Vector3(0.9f, 0.1f, 0);
		var lampTrigger = lampButton.AddComponent<GUITrigger>();
		lampTrigger.screenSpace = true;
		lampTrigger.offset = new Vector2(-0.04f, -0.04f);
		lampTrigger.extents = new Vector2(0.08f, 0.08f);
		var lightAction = lampButton.AddComponent<ElkhornMineTramLightAction>();
		lightAction.tramLight = tramLight;

		// The ghosts show in the dark: a cluster that follows the tram through the mine, and one far down the tunnel.
		var ghosts = Obj("ElkhornMineGhosts");
		var ghostManager = ghosts.AddComponent<ElkhornMineGhostManager>();
		ghostManager.tramLight = tramLight;
		ghostManager.summonDuration = 3f;
		var followers = Obj("GhostFollowers", ghosts);
		Scenes.Trigger(followers).size = new Vector3(100, 20, 100);
		var followerCluster = GhostCluster("GhostClusterFollowers", ghosts, 0, 0, 0, 100);
		var follow = followers.AddComponent<ElkhornMineGhostFollowers>();
		follow.tram = tram;
		follow.cluster = followerCluster;
		GhostCluster("GhostClusterTunnel", ghosts, 200, 0, 0, 4);

		var tramMarker = Obj("TramMarker");
		tramMarker.AddComponent<ElkhornMineTramMarker>().tramLight = tramLight;
		// The mine's floor around the rails takes the clicks that send the tram (the camera, 20 units off, looks on from outside it).
		var track = Obj("TramTrigger");
		var trackBox = track.AddComponent<BoxCollider>();
		trackBox.size = new Vector3(20, 1, 20);
		trackBox.center = new Vector3(0, -0.5f, 0);
		var trigger = track.AddComponent<ElkhornMineTramTrigger>();
		trigger.tram = tram;
		trigger.marker = tramMarker.GetComponent<ElkhornMineTramMarker>();

		var sparks = Prefabs.Blank("TramSparks", null);
		var sparkEmitter = sparks.AddComponent<ElkhornMineTramSparkEmitter>();
		sparkEmitter.contact = contact.transform;
		sparkEmitter.sparkGlow = Prefabs.Blank("SparkGlow", sparks).transform;
		sparkEmitter.sparkLight = Obj("SparkLight", sparks).AddComponent<Light>();
		sparkEmitter.sparkLight.intensity = 1;
		sparkEmitter.particleCount = 16;
		sparkEmitter.baseVelocity = new Vector3(0, 2, 0);
		sparkEmitter.maxVelocityRandom = new Vector3(1, 1, 1);
		sparkEmitter.minVelocityRandom = new Vector3(-1, 0, -1);
		sparkEmitter.baseParticleLifeSpan = 0.5f;
		sparkEmitter.particleLength = 0.1f;
		sparkEmitter.sparkSound = new AudioClip("spark", 0.5f);
		sparkEmitter.tramComponent = tram;
		sparkEmitter.tramLightComponent = tramLight;

		// The turntable sits at the middle of the rails.
		var turntableObject = Obj("Turntable");
		Scenes.Anim(turntableObject, 1f, "ElkhornMineTurntableWobble");
		var turntable = turntableObject.AddComponent<ElkhornMineTurntable>();
		turntable.tram = tram;
		turntable.trigger = trigger;
		turntable.lightAction = lightAction;
		turntable.turntable = Obj("TurntableDisc", turntableObject).transform;
		turntable.turntableWobble = Obj("TurntableWobble", turntableObject).transform;
		turntable.tramWobble = Obj("TramWobble", turntableObject).transform;
		turntable.rotateSpeed = 0.5f;

		// Conway rides the tram and is the player the section triggers feel.
		var conway = Conway("Conway");
		conway.transform.parent = body.transform;
		// The walking marker, which the actions lock while they run (the tram has its own).
		var walkMarker = Marker(conway.GetComponent<NavMeshAgent>()).gameObject;
		var shannon = Character("Shannon", "Shannon", 0, 0, -3);
		States(shannon.animation, "ElkhornMineShannonTramMount", "ElkhornMineShannonTiltForward", "ElkhornMineShannonTiltBackward");
		var rider = shannon.gameObject.AddComponent<ElkhornMineTramCharacter>();
		rider.tram = tram;
		rider.animationForwardName = "ElkhornMineShannonTiltForward";
		rider.animationBackwardName = "ElkhornMineShannonTiltBackward";
		var mineShannon = shannon.gameObject.AddComponent<ElkhornMineShannon>();
		mineShannon.tramMountTransform = mount.transform;
		mineShannon.tramUnmountTransform = Scenes.Place("ShannonUnmountPosition", new Vector3(0, 0, -2));
		mineShannon.tram = tram;
		mineShannon.shadow = Obj("Shadow", shannon.gameObject).transform;

		// Where each rail's end lies (section a to f) and the turntable between them: the tram's body at that
		// point of the rail, the rig turned to the rail. The section triggers note where the tram is; each end's box
		// holds its own stretch of rail only (d and e lie 2 units from the turntable, 2 apart).
		var sections = new Dictionary<string, Vector3>();
		foreach (var end in new[] { new { name = "a", pivot = 0f, s = tram.railRangeAB.x }, new { name = "b", pivot = 0f, s = tram.railRangeAB.y },
			new { name = "c", pivot = -1f, s = tram.railRangeCD.x }, new { name = "d", pivot = -1f, s = tram.railRangeCD.y },
			new { name = "e", pivot = 1f, s = tram.railRangeEF.x }, new { name = "f", pivot = 1f, s = tram.railRangeEF.y },
			new { name = "turntable", pivot = 0f, s = 0f } })
		{
			sections[end.name] = Quaternion.Euler(0, end.pivot * 60, 0) * new Vector3(-end.s, 0, 0);
			var section = Obj("Section" + end.name.ToUpper(), null, sections[end.name].x, 0, sections[end.name].z);
			section.layer = 2;
			Scenes.Trigger(section).size = end.name == "turntable" ? new Vector3(2, 4, 2) : new Vector3(1, 4, 1);
			section.AddComponent<ElkhornMineSectionTrigger>().sectionName = end.name;
			section.SetActive(true);
		}

		// The turntable's switch: its conversation picks the rail and commits the turn.
		var turn = MineActor<ElkhornMineTurntableAction>("ActorTurntable", "Turntable", "Turn", sections["turntable"]);
		turn.turntable = turntable;
		turn.driver = rider;
		turn.conversation = Conversation("ElkhornMineTurntable",
			"<conversation endingEvent=\"elkhorn-mine-commit-turntable\"><scene name=\"intro\">" +
			"<line speaker=\"Shannon\">Which way?</line><setGameVar name=\"elkhorn-mine-found-turntable\" value=\"true\"/>" +
			RailOption("ab", "Back the way we came") + RailOption("cd", "The left tunnel") + RailOption("ef", "The right tunnel") + "</scene>" +
			RailScene("ab") + RailScene("cd") + RailScene("ef") + "</conversation>");

		// How the mine ends: at the far end of the right tunnel Conway goes on toward the light alone; at the end
		// of the left tunnel Shannon asks him to look around with her.
		var alone = MineActor<DialogAction>("ActorTunnelEnd", "Light ahead", "Go alone", sections["f"]);
		alone.oneTimeOnly = true;
		alone.condition = "!elkhorn-mine-shannon-end";
		alone.conversation = Conversation("ElkhornMineEndingConway",
			"<conversation endingEvent=\"elkhorn-mine-exit-decision\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Conway\">There's a way out up there. I'll go on.</line>" +
			"<setGameVar name=\"elkhorn-mine-conway-end\" value=\"true\"/></scene></conversation>");
		var together = MineActor<DialogAction>("ActorSidePassage", "Side passage", "Look together", sections["d"]);
		together.oneTimeOnly = true;
		together.condition = "!elkhorn-mine-conway-end";
		together.conversation = Conversation("ElkhornMineEndingShannon",
			"<conversation endingEvent=\"elkhorn-mine-exit-decision\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Shannon\">Let's see what's down here, together.</line>" +
			"<setGameVar name=\"elkhorn-mine-shannon-end\" value=\"true\"/></scene></conversation>");

		// Conway's ending: a miner's voice down the tunnel, then the way out.
		var ending = Obj("ConwayEnding");
		var endingSequence = ending.AddComponent<ElkhornMineConwayEndingSequence>();
		var voice = MineActor<DialogAction>("ActorMinerVoice", "Voice", "Listen", sections["f"]);
		voice.oneTimeOnly = true;
		voice.conversation = Conversation("ElkhornMineVoice",
			"<conversation><scene name=\"intro\" nextScene=\"end\"><line speaker=\"Voice\">...keep to the rails...</line></scene></conversation>");
		var exit = MineActor<ElkhornMineExitAction>("ActorExit", "Exit", "Leave", sections["f"]);
		exit.condition = "elkhorn-mine-conway-end";
		endingSequence.exitActor = exit.GetComponent<Actor>();
		endingSequence.actorTimerList = new List<ElkhornMineConwayEndingActorTimer> {
			new ElkhornMineConwayEndingActorTimer { actor = voice.GetComponent<Actor>(), startTime = 0, endTime = -1 },
			new ElkhornMineConwayEndingActorTimer { actor = endingSequence.exitActor, startTime = 3, endTime = -1 },
		};

		var mineObject = Obj("ElkhornMine");
		var mine = mineObject.AddComponent<ElkhornMine>();
		mine.tram = tram;
		mine.tramLight = tramLight;
		mine.tramLightAction = lightAction;
		mine.tramTrigger = trigger;
		mine.tramSounds = tramSounds;
		mine.tramSparks = sparkEmitter;
		mine.elkhornShannon = mineShannon;
		mine.shannonOpeningPosition = Scenes.Place("ShannonOpeningPosition", new Vector3(2, 0, -3));
		mine.shannonExplorePosition = Scenes.Place("ShannonExplorePosition", new Vector3(0, 0, -8));
		mine.shannonHelmetsPosition = Scenes.Place("ShannonHelmetsPosition", new Vector3(-2, 0, -3));
		mine.openingDialogPosition = shannon.focus;
		mine.openingConversation = Conversation("ElkhornMineOpening",
			"<conversation endingEvent=\"complete-mine-collapse-intro-conversation\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Shannon\" pause=\"false\" event=\"activate-tram-power\">The power still runs.</line>" +
			"<setGameVar name=\"elkhorn-mine-collapse-happened\" value=\"true\"/></scene></conversation>");
		mine.shannon = shannon;
		mine.conwayPoi = conway.GetComponent<CharacterPointOfInterest>();
		mine.conwayEndingSequence = endingSequence;

		Activate(lineLight, conway.gameObject, walkMarker, rig, lampButton, tramMarker, track, sparks, turntableObject, shannon.gameObject, ending, mineObject,
			ghosts);
	}

	/// <summary>What the mine holds beside the tram's run: the lamp button's icon, the floor where the tram's marker
	/// glows, the tram's trim and the power line its arm runs on, the highway's light far down the right tunnel
	/// (culled until the camera comes near), a mandolin swinging harder in the dark and the tape loop in the left
	/// tunnel, which runs in the dark and, when the lamp comes back on by it, has Cale talk.</summary>
	static void ElkhornMineParts()
	{
		var tramLight = (ElkhornMineTramLight)Object.FindObjectsOfType(typeof(ElkhornMineTramLight))[0];
		var tram = (ElkhornMineTram)Object.FindObjectsOfType(typeof(ElkhornMineTram))[0];
		var body = tram.transform.Find("Tram");
		var contact = body.Find("Contact");
		var button = GameObject.Find("TramLightAction");
		var icon = Prefabs.Blank("TramLightActionLines", button);
		icon.transform.position = button.transform.position;
		icon.transform.localScale = new Vector3(0.08f, 0.08f, 1);
		icon.AddComponent<ElkhornMineLampActionLines>().screenSpace = true;
		var markerFloor = Prefabs.Blank("TramMarkerFloor", null);
		markerFloor.AddComponent<ElkhornMineTramMarkerRenderer>();
		var trim = Scenes.Make("TramTrimLines", body.gameObject);
		trim.AddComponent<MeshRenderer>().material = new Material("blank");
		var trimLines = trim.AddComponent<ElkhornMineTramTrimLines>();
		trimLines.color = Color.white;
		trimLines.armJoint = contact;
		trimLines.bodyJoint = body;
		var powerLine = Prefabs.Blank("PowerLine", null);
		powerLine.transform.position = new Vector3(0, 3, 0);
		powerLine.AddComponent<ElkhornMinePowerLine>().armContact = contact;

		// The right tunnel's far end (section F), and where the camera beside the tram looks on from there.
		Vector3 far = Quaternion.Euler(0, 60, 0) * new Vector3(-tram.railRangeEF.y, 0, 0);
		var highway = Obj("HighwayLight", null, far.x, 2, far.z);
		highway.AddComponent<Light>();
		highway.AddComponent<ElkhornMineHighwayLight>().intensity = 1;
		var camera = Camera.main.gameObject;
		camera.layer = 2;
		Scenes.Trigger(camera);
		Vector3 farView = Quaternion.Euler(0, 60, 0) * new Vector3(-tram.railRangeEF.y, tram.cameraHeight, tram.cameraDistance);
		var cull = Obj("HighwayCull", null, farView.x, farView.y, farView.z);
		cull.layer = 2;
		Scenes.Trigger(cull).size = new Vector3(6, 4, 6);
		var culled = cull.AddComponent<ElkhornMineCull>();
		culled.target = highway;
		culled.mode = ElkhornMineCullMode.Hide;

		var mandolin = Obj("Mandolin", null, -3, 2, 3);
		var swing = mandolin.AddComponent<ElkhornMineMandolin>();
		swing.speed = 1;
		swing.minSwing = 2;
		swing.maxSwing = 20;
		swing.body = Prefabs.Blank("MandolinBody", mandolin).transform;
		swing.lines = Prefabs.Blank("MandolinLines", mandolin).transform;
		swing.tramLight = tramLight;

		// The tape loop at the left tunnel's far end (section C).
		Vector3 c = Quaternion.Euler(0, -60, 0) * new Vector3(-tram.railRangeCD.x, 0, 0);
		var listen = MineActor<DialogAction>("ActorTapePlayer", "Tape player", "Listen", c);
		listen.condition = "!elkhorn-mine-found-tape-player";
		listen.conversation = Conversation("ElkhornMineTapePlayer", "<conversation><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Conway\">(A loop of tape, playing to itself.)</line><setGameVar name=\"elkhorn-mine-found-tape-player\" value=\"true\"/></scene></conversation>");
		var tape = Obj("TapeLoop", null, c.x, c.y, c.z);
		tape.layer = 2;
		Scenes.Trigger(tape).size = new Vector3(4, 4, 4);
		foreach (var sound in new[] { "tape-loop", "tape-loop-hiss" })
		{
			var source = tape.AddComponent<AudioSource>();
			source.clip = new AudioClip(sound, 8f);
			source.loop = true;
		}
		var loop = tape.AddComponent<ElkhornMineTapeLoop>();
		loop.tramLight = tramLight;
		loop.loop = Prefabs.Blank("Loop", tape).transform;
		loop.reel1 = Obj("Reel1", tape, c.x - 0.3f, c.y, c.z).transform;
		loop.reel2 = Obj("Reel2", tape, c.x + 0.3f, c.y, c.z).transform;
		loop.tapeActor = listen.GetComponent<Actor>();
		loop.afterHearingTapeDialogPosition = Obj("CalePosition", tape, c.x, c.y + 2, c.z).transform;
		loop.afterHearingTapeConversation = Conversation("ElkhornMineAfterHearingTape",
			"<conversation endingEvent=\"after-hearing-tape-done\"><scene name=\"intro\" nextScene=\"end\">" +
			"<line speaker=\"Cale\">Who's there? That tape's been running since the lights went.</line>" +
			"<setGameVar name=\"elkhorn-mine-found-tape-player\" value=\"true\"/></scene></conversation>");
		Activate(highway, cull, mandolin, tape, powerLine, markerFloor);
	}

	/// <summary>An actor by the rails, which the tram's rider comes within reach of.</summary>
	static T MineActor<T>(string name, string label, string action, Vector3 at) where T : ActorAction
	{
		var go = Obj(name, null, at.x, at.y, at.z);
		go.layer = 2;
		Scenes.Trigger(go).size = new Vector3(2, 4, 2);
		// The menu is drawn nearer the camera than the floor it stands on.
		Scenes.Actor(go, label).modalDepthBias = -2f;
		var a = go.AddComponent<T>();
		a.action = action;
		a.movePlayer = false;
		go.SetActive(true);
		return a;
	}

	static string RailOption(string rail, string text)
	{
		return "<option goto=\"" + rail + "\">" + text + "</option>";
	}

	/// <summary>The scene an option goes to: its rail chosen, the others not.</summary>
	static string RailScene(string rail)
	{
		string scene = "<scene name=\"" + rail + "\" nextScene=\"end\"><line speaker=\"Conway\">This way.</line>";
		foreach (var r in new[] { "ab", "cd", "ef" })
			scene += "<setGameVar name=\"elkhorn-mine-rail-" + r + "\" value=\"" + (r == rail ? "true" : "false") + "\"/>";
		return scene + "</scene>";
	}

	/// <summary>A cluster of ghosts, felt within its trigger: an observer turning to the tram and a walker going its way, one body each.</summary>
	static ElkhornMineGhostCluster GhostCluster(string name, GameObject parent, float x, float y, float z, float size)
	{
		var go = Obj(name, parent, x, y, z);
		Scenes.Trigger(go).size = new Vector3(size, 20, size);
		foreach (var type in new[] { ElkhornMineGhostType.Observer, ElkhornMineGhostType.Walker })
		{
			var ghost = Obj("Ghost" + type, go, x + 3, y, z + 3);
			Prefabs.Blank("Body", ghost);
			ghost.AddComponent<ElkhornMineGhost>().type = type;
		}
		return go.AddComponent<ElkhornMineGhostCluster>();
	}

	// ---- DemoRoomA ----

	public static void DemoRoomA()
	{
		var room = Obj("DemoRoomA");
		room.AddComponent<DemoSceneControl>();
		var audio = room.AddComponent<DemoAudioCYOA>();
		foreach (var field in typeof(DemoAudioCYOA).GetFields())
			if (field.FieldType == typeof(AudioClip)) field.SetValue(audio, new AudioClip(field.Name, 10f));
		Prefabs.Blank("Fader", room).AddComponent<DemoFader>();
		var coya = Prefabs.Blank("Coya", room).AddComponent<DemoCoya>();
		coya.coyaLight = Obj("CoyaLight", room).AddComponent<Light>();

		// The visitor looks around from the middle of the room; the camera turns with the pivot.
		var pivot = Obj("CameraPivot", room);
		var camera = Camera.main.transform;
		camera.parent = pivot.transform;
		camera.localPosition = Vector3.zero;
		camera.localRotation = Quaternion.identity;
		var visitor = Obj("MainCameraCollider", pivot, 0, 0, 3);
		visitor.tag = "Player";
		visitor.layer = 2;
		Scenes.Trigger(visitor);
		var cameraPivot = pivot.AddComponent<DemoCameraPivot>();
		cameraPivot.target = Obj("LookTarget", room, 0, 0, 10).transform;
		cameraPivot.dialogFocalPoint = Obj("DialogFocalPoint", room, 0, 1, 5).transform;
		cameraPivot.cyoaDialogFocalPoint = Obj("CyoaDialogFocalPoint", room, 0, 1, 4).transform;

		// The choose-your-own-adventure computer stands ahead, another exhibit behind the visitor.
		foreach (var exhibit in new[] { "ActorCyoa", "ActorNetart" })
		{
			var go = Obj(exhibit, room, 0, 0, exhibit == "ActorCyoa" ? 3 : -3);
			go.layer = 2;
			Scenes.Trigger(go).size = new Vector3(2, 2, 2);
			Scenes.Actor(go);
			go.AddComponent<DemoActor>();
		}
		cameraPivot.cyoaActor = room.transform.Find("ActorCyoa").GetComponent<Actor>();
		// The story on the computer (a placeholder): it darkens the room as the computer starts up; its sections
		// (the office, the drive, the hike, the cave, the way out) fade their sounds in and out, each line's event
		// voices its speaker (the computer's screen text, Lula, or neither); its end lightens the room and ends the demo.
		var story = cameraPivot.cyoaActor.gameObject.AddComponent<DialogAction>();
		story.action = "Read";
		story.movePlayer = false;
		story.conversation = Conversation("DemoCyoa", "<conversation endingEvent=\"cyoa-lighten,end-demo\"><scene name=\"intro\">"
			+ "<line event=\"cyoa-darken,cyoa-computer-startup\" pause=\"false\">(The computer starts up.)</line>"
			+ "<line event=\"computer-speak,cyoa-office\" pause=\"false\">YOU ARE AT YOUR DESK IN THE OFFICE.</line>"
			+ "<line speaker=\"Lula\" event=\"lula-speak\" pause=\"false\">Another day of filing.</line>"
			+ "<option goto=\"driving\">Leave work early.</option></scene>"
			+ "<scene name=\"driving\"><line event=\"computer-speak,cyoa-driving\" pause=\"false\">YOU DRIVE OUT ALONG THE HIGHWAY.</line>"
			+ "<option goto=\"hiking\">Stop at the trailhead.</option></scene>"
			+ "<scene name=\"hiking\"><line event=\"computer-speak,cyoa-start-hiking\" pause=\"false\">YOU HIKE UP THE TRAIL.</line>"
			+ "<line speaker=\"Lula\" event=\"lula-speak\" pause=\"false\">There's a cave up here.</line>"
			+ "<option goto=\"cave\">Go into the cave.</option></scene>"
			+ "<scene name=\"cave\"><line event=\"computer-speak,cyoa-end-hiking,cyoa-start-cave\" pause=\"false\">IT IS DARK IN THE CAVE.</line>"
			+ "<line event=\"other-speak\" pause=\"false\">(Water drips somewhere.)</line>"
			+ "<option goto=\"conclusion\">Go back out.</option></scene>"
			+ "<scene name=\"conclusion\" nextScene=\"end\"><line event=\"computer-speak,cyoa-end-cave\" pause=\"false\">YOU COME OUT INTO THE LIGHT.</line>"
			+ "<line event=\"other-speak,cyoa-end-conclusion\" pause=\"false\">(The screen goes still: the end.)</line></scene></conversation>");

		var painting = Obj("Painting", room, 0, 1, 10);
		var fade = painting.AddComponent<DemoRotaryFade>();
		fade.art = Prefabs.Blank("PaintingArt", painting);
		fade.target = pivot.transform;
		fade.fadeProperty = "_Alpha";
		fade.fadeThreshold = 60;
		fade.activeThreshold = 45;
		var visage = Prefabs.Blank("Visage", room).AddComponent<DemoVisage>();
		visage.glow = Prefabs.Blank("VisageGlow", room).transform;
		// The reader by the computer turns to face the visitor, and wobbles as he reads.
		var readerPivot = Obj("ReaderPivot", room, 2, 0, 3);
		readerPivot.AddComponent<DemoCharacterPivot>().target = pivot.transform;
		Obj("Reader", readerPivot, 2, 0, 3).AddComponent<DemoReader>().shadow = Obj("ReaderShadow", readerPivot, 2, 0, 3).transform;

		// The net-art exhibit behind the visitor: a lamp swaying over a table, its light's spot on the floor
		// following the lamp, the table's shadow swaying with it, and a tree that turns as the visitor does.
		var netart = Obj("Netart", room, 0, 0, -5).AddComponent<DemoNetart>();
		netart.lamp = Obj("Lamp", netart.gameObject, 0, 3, -5).transform;
		netart.lampLight = Obj("LampLight", netart.lamp.gameObject, 0.5f, 2, -5).transform;
		netart.floor = Prefabs.Blank("Floor", netart.gameObject).transform;
		netart.floor.position = new Vector3(0.5f, 0, -5);
		netart.tableShadow = Prefabs.Blank("TableShadow", netart.gameObject).transform;
		netart.tree = Prefabs.Blank("Tree", netart.gameObject).transform;
		netart.tree.position = new Vector3(-2, 0, -5);
		netart.cameraPivot = pivot.transform;

		room.SetActive(true);
	}

	// ---- the mine-entrance demo and its end cards ----

	public static void MineEntrance()
	{
		var conway = Conway("Conway", 0, 0, 0);
		var shannon = Character("Shannon", "Shannon", 2, 0, 0);
		var entrance = Obj("MineEntrance");
		Prefabs.Blank("Mist", Obj("MineEntranceScenery", entrance));
		var scene = entrance.AddComponent<MineEntrance>();
		// The opening clip's events: Shannon steps up, then the actors show.
		Events(Scenes.Anim(entrance, 6f, "MineEntranceOpening"), "MineEntranceOpening", "OnShannonEnter", 2f, "OnShowActors", 5f);
		scene.conway = conway.GetComponent<NavMeshAgent>();
		scene.shannon = shannon.GetComponent<NavMeshAgent>();
		scene.shannonEnterPosition = Scenes.Place("ShannonEnterPosition", new Vector3(2, 0, 3));
		scene.entranceTarget = Scenes.Place("EntranceTarget", new Vector3(0, 0, 20));
		scene.mineMusic = new AudioClip("mine-music", 90f);
		var sounds = entrance.AddComponent<MineEntranceSounds>();
		sounds.introSound = new AudioClip("mine-intro", 5f);
		sounds.environmentalSound = new AudioClip("mine-environment", 30f);

		// The cart rolls along x past the entrance once the scene sends it in; its clip stops it there (PauseCart)
		// until the scene resumes it.
		var cartObject = Obj("MineEntranceCart", null, 0, 0, 22);
		Obj("Cart", cartObject, -20, 0, 22);
		var cartAnimation = Scenes.Anim(cartObject, 30f, "MineEntranceCart");
		cartAnimation.playAutomatically = false;
		var cartClip = cartAnimation["MineEntranceCart"].clip;
		cartClip.SetCurve("Cart", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, -20, 30, 40));
		cartClip.AddEvent(new AnimationEvent { functionName = "PauseCart", time = 10f });
		cartObject.AddComponent<MineEntranceCart>().bandPosition = Obj("BandPosition").transform;

		var talk = Obj("ActorShannon", null, 2, 0, 0);
		talk.layer = 2;
		Scenes.Trigger(talk).size = new Vector3(6, 2, 6);
		Scenes.Actor(talk, "Shannon");
		var action = talk.AddComponent<MineEntranceDialogAction>();
		action.action = "Talk";
		action.movePlayer = false;
		action.positionDialogInScreenSpace = true;
		action.conversation = Conversation("MineEntrance",
			"<conversation><scene name=\"intro\"><line pause=\"false\">Shall we?</line><option goto=\"end\">Go in</option></scene></conversation>");

		Activate(conway.gameObject, shannon.gameObject, entrance, cartObject, talk);
	}

	/// <summary>The card scene the mine-entrance demo ends on.</summary>
	public static void IGFDemoEndingScene()
	{
		var root = Obj("IGFDemoEndingScene");
		Scenes.Camera(root);
		Obj("_Title", root).AddComponent<IGFDemoEnd>().headingTextRenderer = Prefabs.Text(Obj("HeadingText", root));
		root.SetActive(true);
	}
}
