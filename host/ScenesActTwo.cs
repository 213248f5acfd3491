// What the ActTwo levels hold beyond the managers (Scenes.cs): their staging scripts, built as the scene
// would hold them (a level's console: ScenesExtras.cs), with the clips' own events (a cab's arrival at the
// top, a camera reaching the couch).
// The conversations are small placeholders that fire the events the scenes' conversations would.
using System.Collections.Generic;
using UnityEngine;

public static class ScenesActTwo
{
	public static void Register()
	{
		Scenes.LevelContents["Bureau"] = Bureau;
		Scenes.LevelContents["Storage"] = Storage;
		Scenes.LevelContents["Museum"] = Museum;
		Scenes.LevelContents["MuseumParking"] = MuseumParking;
		Scenes.LevelContents["Forest"] = Forest;
	}

	// Helpers: points, characters, the marker, actors, conversations.

	static readonly List<GameObject> roots = new List<GameObject>();

	public static GameObject Root(string name, Vector3 position)
	{
		var go = Scenes.Make(name);
		go.transform.position = position;
		roots.Add(go);
		return go;
	}

	/// <summary>Activates the roots made since the last call, in the order they were made.</summary>
	static void ActivateRoots()
	{
		var made = new List<GameObject>(roots);
		roots.Clear();
		foreach (var go in made) go.SetActive(true);
	}

	public static Transform Point(string name, GameObject parent, Vector3 localPosition)
	{
		var go = Scenes.Make(name, parent);
		go.transform.localPosition = localPosition;
		return go.transform;
	}

	/// <summary>A walking character: agent, animation states, platform movement, head, trigger body.</summary>
	public static CharacterManager Character(string name, Vector3 position, string tag = "Untagged")
	{
		var go = Root(name, position);
		go.tag = tag;
		go.layer = 2;
		go.AddComponent<NavMeshAgent>();
		Loops(go.AddComponent<Animation>(), name + "Idle", name + "Walk", name + "Run");
		go.AddComponent<CharacterPlatformMovement>();
		go.AddComponent<CharacterPointOfInterest>().head = Point("Head", go, Vector3.up * 1.8f);
		go.AddComponent<CharacterFollower>();
		var body = go.AddComponent<BoxCollider>();
		body.center = Vector3.up;
		body.size = new Vector3(0.6f, 2f, 0.6f);
		var manager = go.AddComponent<CharacterManager>();
		manager.focus = Point("Focus", go, Vector3.up * 1.6f);
		return manager;
	}

	/// <summary>Looping states added to an animation, each a clip of its own.</summary>
	static void Loops(Animation animation, params string[] states)
	{
		foreach (var state in states)
		{
			animation.AddClip(new AnimationClip { name = state, length = 1f }, state);
			animation[state].wrapMode = WrapMode.Loop;
		}
	}

	static CharacterCompanion Companion(CharacterManager character, CharacterManager leader)
	{
		var companion = character.gameObject.AddComponent<CharacterCompanion>();
		companion.condition = "";
		companion.target = leader;
		return companion;
	}

	static Marker MarkerFor(CharacterManager follower)
	{
		var go = Root("Marker", follower.transform.position);
		go.tag = "Marker";
		go.layer = 2;
		Scenes.Anim(go, 1f, "Marker", "MarkerHit");
		Scenes.Trigger(go);
		go.AddComponent<AudioSource>();
		Prefabs.Blank("StakeHalo", go);
		Prefabs.Blank("Ring", go);
		var marker = go.AddComponent<Marker>();
		marker.follower = follower.GetComponent<NavMeshAgent>();
		return marker;
	}

	/// <summary>An actor with a label and a trigger that the player stands in, with event actions.</summary>
	public static Actor ActorOn(GameObject go, string label, params string[] actionEvents)
	{
		// At its owner's place, and on the layer the cursor's ray passes through, as actors' triggers are.
		if (go.transform.parent != null) go.transform.localPosition = Vector3.zero;
		go.layer = 2;
		var trigger = Scenes.Trigger(go);
		trigger.size = Vector3.one * 3f;
		var actor = Scenes.Actor(go, label);
		for (int i = 0; i + 1 < actionEvents.Length; i += 2)
		{
			var action = go.AddComponent<EventAction>();
			action.action = actionEvents[i];
			action.eventName = actionEvents[i + 1];
			action.condition = "";
			action.movePlayer = false;
		}
		return actor;
	}

	/// <summary>A Talk action on the actor that starts the conversation.</summary>
	public static DialogAction Talk(Actor actor, TextAsset conversation)
	{
		var talk = actor.gameObject.AddComponent<DialogAction>();
		talk.action = "Talk";
		talk.condition = "";
		talk.movePlayer = false;
		talk.conversation = conversation;
		talk.dialogLineCount = 4;
		return talk;
	}

	static Actor ActorAt(string name, Vector3 position, string label, params string[] actionEvents)
	{
		return ActorOn(Root(name, position), label, actionEvents);
	}

	/// <summary>Walkable ground: a thin box that the cursor's ray lands on, with the MarkerTrigger that drops the
	/// marker there.</summary>
	static GameObject Ground(string name, GameObject parent, Vector3 localPosition, Vector3 size)
	{
		var ground = Scenes.Make(name, parent);
		ground.transform.localPosition = localPosition;
		var box = ground.AddComponent<BoxCollider>();
		box.size = new Vector3(size.x, 0.02f, size.z);
		box.center = new Vector3(0, -0.01f, 0);
		ground.AddComponent<MarkerTrigger>();
		return ground;
	}

	/// <summary>One line (after what `before` holds: variables set, events fired), then a click ends the
	/// conversation and fires endingEvent.</summary>
	public static TextAsset Conversation(string endingEvent, string speaker, string text, string before = "")
	{
		return new TextAsset("<conversation endingEvent=\"" + endingEvent + "\"><scene name=\"intro\" nextScene=\"end\">" + before
			+ "<line speaker=\"" + speaker + "\">" + text + "</line></scene></conversation>");
	}

	/// <summary>A conversation's events fired as its scene starts.</summary>
	static string Events(params string[] names)
	{
		return string.Concat(System.Array.ConvertAll(names, n => "<triggerEvent name=\"" + n + "\"/>"));
	}

	/// <summary>A clip's animation events, as the asset holds them: the messages at marks of its length.</summary>
	static void ClipEvents(GameObject go, string state, float[] marks, string[] messages)
	{
		var clip = go.GetComponent<Animation>()[state].clip;
		for (int i = 0; i < marks.Length; i++)
			clip.AddEvent(new AnimationEvent { functionName = messages[i], time = marks[i] * clip.length });
	}

	// Bureau: the elevator with its floors, cab and call/ride actors, the stuck-reset icon, the
	// runaround's clerks, the receptionist, the record player, the musician, the lights.

	public static readonly float BureauFloorHeight = 6f;

	public static void Bureau()
	{
		var conway = Character("Conway", new Vector3(0, 0, -5), "Player");
		var shannon = Character("Shannon", new Vector3(1, 0, -5));
		Companion(shannon, conway);
		MarkerFor(conway);

		var rig = Root("CameraRig", new Vector3(0, 0, -12));
		rig.AddComponent<CameraRig>();
		Scenes.Make("Actor", rig).AddComponent<CameraActor>();
		var camera = GameObject.Find("Main Camera");

		var elevatorObject = Root("BureauElevator", Vector3.zero);
		var elevator = elevatorObject.AddComponent<BureauElevator>();
		var bureau = Root("Bureau", Vector3.zero);
		elevator.floors = new BureauElevatorFloor[6];
		for (int n = 0; n < 6; n++)
		{
			// Each floor's walkable ground, where a click drops the marker.
			var floor = Scenes.Make("Floor" + n, bureau);
			floor.transform.localPosition = new Vector3(0, n * BureauFloorHeight, 0);
			var ground = floor.AddComponent<BoxCollider>();
			ground.size = new Vector3(40, 0.02f, 40);
			ground.center = new Vector3(0, -0.01f, 0);
			floor.AddComponent<MarkerTrigger>();
			var door = Scenes.Make("ElevatorDoor" + (n + 1), bureau);
			door.transform.localPosition = new Vector3(0, n * BureauFloorHeight, 0);
			elevator.floors[n] = new BureauElevatorFloor {
				leftDoor = Point("LeftDoor", door, Vector3.zero), rightDoor = Point("RightDoor", door, Vector3.zero),
				upButton = Point("UpButton", door, new Vector3(2, 1, -1)), downButton = Point("DownButton", door, new Vector3(2, 0.8f, -1)),
				navTarget = Point("NavTarget", door, new Vector3(0, 0, -3)),
			};
		}
		elevator.elevatorLight = Prefabs.Blank("ElevatorLight", elevatorObject).transform;
		var cab = Root("BureauElevatorCab", Vector3.zero);
		elevator.elevatorCab = cab.transform;
		elevator.cameraTransform = rig.transform;
		elevator.collectTransforms = new Transform[6];
		elevator.depositTransforms = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			elevator.collectTransforms[i] = Point("CollectPosition" + (i + 1), cab, new Vector3(i * 0.7f - 1.75f, 0, 1 + (i % 2) * 0.7f));
			elevator.depositTransforms[i] = Point("DepositPosition" + (i + 1), cab, new Vector3(i * 0.8f - 2f, 0, -3));
		}

		var buttons = Root("BureauElevatorInteraction", new Vector3(0, 0, -3));
		var interaction = buttons.AddComponent<BureauElevatorInteraction>();
		interaction.callActor = ActorOn(Scenes.Make("ElevatorCall", buttons), "Elevator", "CallUp", "elevator-call-up", "CallDown", "elevator-call-down");
		interaction.rideActor = ActorOn(Scenes.Make("ElevatorRide", buttons), "Elevator", "Ride", "elevator-board");
		interaction.selectionDialog = new TextAsset("<conversation><scene name=\"intro\"><line speaker=\"Conway\">Which floor?</line>"
			+ "<option goto=\"end\" event=\"elevator-select-ground,elevator-select-commit\">Ground</option>"
			+ "<option goto=\"end\" event=\"elevator-select-one,elevator-select-commit\">One</option>"
			+ "<option goto=\"end\" event=\"elevator-select-two,elevator-select-commit\">Two</option>"
			+ "<option goto=\"end\" event=\"elevator-select-three,elevator-select-commit\">Three</option>"
			+ "<option goto=\"end\" event=\"elevator-select-four,elevator-select-commit\">Four</option>"
			+ "<option goto=\"end\" event=\"elevator-select-five,elevator-select-commit\">Five</option>"
			+ "</scene></conversation>");
		interaction.selectionDialogPosition = Point("SelectionDialogPosition", buttons, Vector3.up * 3);
		interaction.cameraTransform = rig.transform;
		interaction.workaroundDepositTransform = Point("WorkaroundDeposit", cab, new Vector3(0, 0, -3));

		var fixObject = Root("BureauElevatorFix", Vector3.zero);
		fixObject.layer = 2;
		var fixTrigger = Scenes.Trigger(fixObject);
		fixTrigger.size = new Vector3(6, 40, 4);
		fixTrigger.center = new Vector3(0, 15, 0);
		var fix = fixObject.AddComponent<BureauElevatorFix>();
		fix.conway = conway;
		fix.shannon = shannon;
		fix.conwayStand = Point("ConwayStand", bureau, new Vector3(0, 0, -5));
		fix.shannonStand = Point("ShannonStand", bureau, new Vector3(1, 0, -5));
		fix.actor = ActorOn(Scenes.Make("ShannonTalk", shannon.gameObject), "Shannon");
		var icon = Prefabs.Blank("EmergencyIcon", camera);
		icon.AddComponent<BoxCollider>();
		icon.AddComponent<GUITrigger>().screenSpace = true;
		icon.AddComponent<BureauEmergencyIcon>();
		fix.icon = icon.transform;

		// The runaround: Rick stops the party on the offices' floor as it steps out of the elevator toward the
		// clerks; then one clerk at a time can be talked to, and each sends the party on to the next.
		float offices = BureauFloorHeight;
		var rickZone = Root("BureauRickInterception", new Vector3(-4, offices, -3));
		rickZone.layer = 2;
		var rickTrigger = Scenes.Trigger(rickZone);
		rickTrigger.size = new Vector3(2, 4, 8);
		var interception = rickZone.AddComponent<BureauRickInterception>();
		var rick = Root("BureauStandingWorkerRick", new Vector3(-4, offices, -6));
		Loops(rick.AddComponent<Animation>(), "StandingWorkerIdle");
		rick.AddComponent<CharacterPointOfInterest>();
		var rickWorker = rick.AddComponent<BureauStandingWorker>();
		rickWorker.torso = Point("Torso", rick, Vector3.up);
		rickWorker.defaultTarget = Point("DefaultTarget", rick, new Vector3(0, 1.5f, 2));
		interception.rickWorker = rickWorker;
		// As Rick holds the party up, the musician goes to the lobby's pipe organ and the ambience makes room for it;
		// it plays from his conversation's end through the runaround (the crabs come out, the record player waits)
		// and stops with Lula's.
		interception.conversationXmlFile = Conversation("end-rick-interception-conversation,start-pipe-organ", "Rick", "(Rick sends you to Rebecca.)",
			"<setGameVar name=\"bureau-intercepted-by-rick\" value=\"true\"/>" + Events("musician-enter", "before-start-pipe-organ", "bureau-runaround-rebecca"));
		string[][] clerks = {
			new[] { "Rebecca", "bureau-runaround-ed", "(Rebecca sends you to Ed.)" },
			new[] { "Ed", "bureau-runaround-ellen", "(Ed sends you to Ellen.)" },
			new[] { "Ellen", "bureau-runaround-lula", "(Ellen sends you to Lula.)" },
			new[] { "Lula", "bureau-end-lula-conversation", "(Lula finds the record.)" },
		};
		var clerkActors = new Actor[4];
		for (int i = 0; i < 4; i++)
		{
			clerkActors[i] = ActorAt(clerks[i][0] + "Actor", new Vector3(-8, offices, i * 4), clerks[i][0]);
			// Lula's search sends Shannon to the boxes of records and back.
			Talk(clerkActors[i], Conversation(clerks[i][1] + (i == 3 ? ",shannon-return-to-logbook,stop-pipe-organ,musician-exit" : ""), clerks[i][0], clerks[i][2],
				i == 3 ? "<triggerEvent name=\"bureau-start-lula-conversation\"/><triggerEvent name=\"shannon-walk-to-boxes\"/>" : ""));
		}
		interception.rebeccaActor = clerkActors[0];
		interception.edActor = clerkActors[1];
		interception.ellenActor = clerkActors[2];
		interception.lulaActor = clerkActors[3];
		var lula = Root("BureauDeskWorkerLula", new Vector3(-9, offices, 12));
		Scenes.Anim(lula, 2f, "DeskWorkerWrite", "DeskWorkerWatch", "DeskWorkerThink", "DeskWorkerType", "DeskWorkerTurn");
		lula.AddComponent<CharacterPointOfInterest>();
		var lulaWorker = lula.AddComponent<BureauDeskWorker>();
		lulaWorker.root = Point("Root", lula, Vector3.zero);
		lulaWorker.head = Point("Head", lula, Vector3.up * 1.5f);
		interception.lulaWorker = lulaWorker;
		// After the collapse, Lula is gone from her desk.
		var afterCollapse = rickZone.AddComponent<BureauReturnAfterCollapseSetup>();
		afterCollapse.clerkLula = lula;
		afterCollapse.actorLula = clerkActors[3];
		interception.conwayLookTarget = conway.focus;
		var watch = Root("LulaWatchTrigger", new Vector3(-7, offices, 12));
		var watchTrigger = watch.AddComponent<BureauWorkerTrigger>();
		watchTrigger.workers = new BureauWorker[] { lulaWorker };
		watchTrigger.watchEvent = "";
		watchTrigger.unwatchEvent = "";
		interception.watchTrigger = watchTrigger;

		// The receptionist, her bell, the record player, the musician, the lights.
		var receptionist = Character("BureauReceptionist", new Vector3(10, 0, 0));
		var reception = receptionist.gameObject.AddComponent<BureauReceptionist>();
		reception.enterEndpoint = Point("ReceptionDesk", bureau, new Vector3(6, 0, 0));
		reception.exitEndpoint = Point("ReceptionExit", bureau, new Vector3(10, 0, 0));
		reception.player = conway;
		reception.receptionistActor = ActorOn(Scenes.Make("ReceptionistTalk", receptionist.gameObject), "Receptionist");
		// Her conversation starts the act's story (the act menu offers Continue after it), sends the party up to
		// the offices and opens the elevator to them (the TV goes off, and she goes back in); or she goes to check on
		// the clerks at the TV first. On a return visit after the collapse, her other conversation checks the party
		// out (bureau-checked-out), and the harbour's water and the tugboat's motor fade.
		Talk(reception.receptionistActor, new TextAsset("<conversation><scene name=\"intro\">"
			+ "<setGameVar name=\"act-two-started\" value=\"true\"/>"
			+ "<line speaker=\"Receptionist\">(The receptionist points the way to the elevator.)</line>"
			+ "<option goto=\"end\" variableChange=\"bureau-elevator-active=true\" event=\"activate-elevator,tv-off,tv-audio-off,receptionist-exit\">Thank you.</option>"
			+ "<option goto=\"end\" variableChange=\"bureau-intro-talked-to-receptionist=true\" event=\"receptionist-goes-to-check-on-clerks\">The clerks?</option>"
			+ "</scene></conversation>")).condition = "!storage-conway-collapsed";
		Talk(reception.receptionistActor, new TextAsset("<conversation endingEvent=\"end-receptionist-after-collapse-conversation\"><scene name=\"intro\">"
			+ "<line speaker=\"Receptionist\">(The receptionist asks whether they are checking out.)</line>"
			+ "<option goto=\"end\" variableChange=\"bureau-checked-out=true\" event=\"fade-water-and-motor\">Check out.</option>"
			+ "<option goto=\"end\">Not yet.</option>"
			+ "</scene></conversation>")).condition = "storage-conway-collapsed";
		// The bell stands at the desk's end, far enough from her that only one of their menus shows at a time.
		reception.bellActor = ActorAt("ReceptionBell", new Vector3(3.5f, 0, -1.5f), "Bell", "Ring", "reception-ring-bell");
		reception.bellActor.gameObject.AddComponent<BureauReceptionistBell>();
		reception.bellSound = receptionist.gameObject.AddComponent<AudioSource>();

		var recordPlayerObject = Root("BureauRecordPlayer", new Vector3(-4, 5 * BureauFloorHeight, 0));
		var recordPlayer = recordPlayerObject.AddComponent<BureauRecordPlayer>();
		recordPlayer.normalRecordPlayerClip = new AudioClip("record-player", 98f);
		recordPlayer.skippingRecordPlayerClip = new AudioClip("record-player-skipping", 2f);
		recordPlayer.recordPlayerActor = ActorOn(Scenes.Make("RecordPlayerActor", recordPlayerObject), "Record player", "Reset", "reset-record-player");

		var musician = Character("BureauMusician", new Vector3(12, 0, 4));
		var musicianScript = musician.gameObject.AddComponent<BureauMusician>();
		musicianScript.enterEndpoint = Point("Organ", bureau, new Vector3(8, 0, 4));
		musicianScript.exitEndpoint = Point("MusicianExit", bureau, new Vector3(12, 0, 4));

		var lighting = Root("BureauLighting", Vector3.up * 10);
		lighting.AddComponent<Light>();
		lighting.AddComponent<BureauLighting>().lights = new[] { lighting.GetComponent<Light>() };
		reception.grotesques = ScenesBureau.Parts(conway, shannon, bureau, cab, lighting.GetComponent<BureauLighting>());

		// The way out to the truck and the road map.
		var exit = ActorAt("BureauExit", new Vector3(-4, 0, -7), "Exit");
		var leave = exit.gameObject.AddComponent<SwitchToOverworldAction>();
		leave.action = "Leave";
		leave.condition = "";
		leave.movePlayer = false;
		leave.currentOverworldLocationName = "Bureau";

		ActivateRoots();
		// The camera rides with the rig, which the elevator lifts to the party's floor.
		camera.transform.parent = rig.transform;
		camera.transform.localPosition = new Vector3(0, 5, 0);
		camera.transform.LookAt(new Vector3(0, 0, 0));
	}

	// Storage: Conway and Shannon, the lights, the janitors, the collapse cutscene; the janitor's
	// conversation ends in Conway's collapse, and the collapse conversation in the Underworld. On a later
	// visit, the way out leads back down to the Underworld.

	public static void Storage()
	{
		var conway = Character("Conway", new Vector3(0, 0, 0), "Player");
		var shannon = Character("Shannon", new Vector3(1, 0, 0));
		Companion(shannon, conway);
		MarkerFor(conway);

		var lighting = Root("StorageLighting", Vector3.up * 6);
		Scenes.Make("Directional", lighting).AddComponent<Light>();
		Scenes.Make("Nave", lighting).AddComponent<Light>();
		var storageLighting = lighting.AddComponent<StorageLighting>();
		// The lights' hum and switches, and the organ: the one heard here, and the one far off (tagged "organ").
		var audio = Root("StorageAudio", Vector3.zero).AddComponent<StorageAudio>();
		audio.lightHum = new AudioClip("light-hum", 10f);
		audio.lightSwitchOffSound = new AudioClip("light-switch-off", 1f);
		foreach (string organ in new[] { "Organ", "OrganFarOff" })
		{
			var source = Scenes.Make(organ, audio.gameObject).AddComponent<AudioSource>();
			source.clip = new AudioClip("storage-organ", 30f);
			source.loop = true;
			var sound = source.gameObject.AddComponent<LocalSound>();
			if (organ == "Organ") audio.organPlayer = sound;
			else sound.tags.Add("organ");
		}

		var stage = Root("Storage", Vector3.zero);
		Ground("Floor", stage, Vector3.zero, new Vector3(30, 0, 30));
		var cutscene = Root("StorageCutscene", Vector3.zero).AddComponent<StorageCutscene>();
		cutscene.shannon = shannon;
		cutscene.conway = conway;
		cutscene.lightingControl = storageLighting;
		cutscene.recordsPosition = Point("Records", stage, new Vector3(-6, 0, 4));
		cutscene.returnPosition = Point("Return", stage, new Vector3(1, 0, 1));
		cutscene.conwayAfterCollapsePosition = Point("ConwayAfterCollapse", stage, new Vector3(0, 0, 2));
		cutscene.shannonAfterCollapsePosition = Point("ShannonAfterCollapse", stage, new Vector3(1, 0, 3));
		cutscene.janitorInChurch = Root("JanitorInChurch", new Vector3(-3, 0, 6));
		cutscene.janitorByConway = Root("JanitorByConway", new Vector3(0, 0, 3));
		var janitor = ActorOn(Scenes.Make("JanitorTalk", cutscene.janitorInChurch), "Janitor");
		// While he talks, Shannon goes to the records and the organ there plays, and a first light switches off; at
		// its end she is back, and the other lights go out with Conway's collapse (on again as he comes to).
		Talk(janitor, Conversation("shannon-come-back,janitor-conversation-end,conway-collapses,lights-off", "Janitor", "(The janitor shows them the records.)",
			Events("shannon-go-to-records", "play-organ", "switch-off-single-light"))).condition = "!storage-conway-collapsed";
		cutscene.collapseConversation = Conversation("end-collapse-conversation", "Janitor", "(Conway comes to.)",
			"<setGameVar name=\"storage-conway-collapsed\" value=\"true\"/>" + Events("end-flashback", "lights-on"));

		var exit = ActorAt("StorageExit", new Vector3(4, 0, -4), "Exit");
		var leave = exit.gameObject.AddComponent<SwitchToUnderworldAction>();
		leave.action = "Leave";
		leave.condition = "storage-conway-collapsed";
		leave.movePlayer = false;
		leave.currentUnderworldLocationName = "Storage";

		ActivateRoots();
		cutscene.janitorByConway.SetActive(false);
	}

	// Museum: the party, the camera rig, the party elevator and its clip, the weather, the
	// umbrella button, the two floors and their ground, the jump markers the console and a saved upper
	// floor use, the bird's pick-up that Ezra calls at the top.

	public static readonly float MuseumUpperHeight = 30f;

	static readonly string[] MuseumExhibits = { "ConstructionTrailer", "Houseboat", "Overpass", "Cabin1", "StormShelter", "Camper",
		"Tent", "Stable", "Doghouse", "ChickenCoup", "Birdcage", "HardwareStore", "CountryHome1", "CountryHome2", "Farmhouse",
		"Greenhouse", "Sailboat", "Dymaxion" };

	public static void Museum()
	{
		float top = MuseumUpperHeight;
		var conway = Character("Conway", new Vector3(0, 0, -8), "Player");
		var shannon = Character("Shannon", new Vector3(1, 0, -8));
		var hound = Character("Hound", new Vector3(-1, 0, -8));
		// Ezra has run ahead to the roof, where he calls his brother.
		var ezra = Character("Ezra", new Vector3(3, top, 7));
		Companion(shannon, conway);
		Companion(hound, conway);
		// Conway limps (his umbrella's poses follow the limp's).
		conway.gameObject.AddComponent<ConwayLimp>();
		Loops(conway.animation, "ConwayLimpIdle", "ConwayLimpWalk");
		foreach (var character in new[] { conway, shannon })
		{
			var umbrella = character == conway ? conway.gameObject.AddComponent<MuseumConwayUmbrella>() : character.gameObject.AddComponent<MuseumCharacterUmbrella>();
			var canopy = Scenes.Make("Umbrella", character.gameObject);
			Scenes.Anim(canopy, 1f, "UmbrellaOpenClose");
			Scenes.Anim(character.gameObject, 1f, character.name + "UmbrellaIdle", character.name + "UmbrellaWalk");
			umbrella.umbrella = canopy.transform;
			umbrella.umbrellaShadow = Scenes.Make("UmbrellaShadow", character.gameObject).AddComponent<Projector>();
			umbrella.idleAnimationName = character.name + "UmbrellaIdle";
			umbrella.walkAnimationName = character.name + "UmbrellaWalk";
			Loops(character.animation, umbrella.idleAnimationName, umbrella.walkAnimationName);
			if (character == shannon)
			{
				umbrella.openEventName = "companion-umbrella-open";
				umbrella.closeEventName = "companion-umbrella-close";
			}
		}
		MarkerFor(conway);

		// The camera looks over the lower floor; the rig's Top control over the upper one, its Elevator
		// control follows the ride.
		var rig = Root("CameraRig", Vector3.zero);
		rig.AddComponent<CameraRig>();
		var museumRig = rig.AddComponent<MuseumCameraRig>();
		var elevatorView = Scenes.Make("Elevator", rig);
		elevatorView.AddComponent<CameraControl>();
		elevatorView.transform.position = new Vector3(6, 35, -16);
		var topView = Scenes.Make("Top", rig);
		topView.AddComponent<CameraControl>();
		topView.transform.position = new Vector3(0, top + 14, -18);
		topView.transform.LookAt(new Vector3(0, top, 2));
		var center = Point("Center", rig, Vector3.zero);
		var playerPivot = Point("PlayerPivot", rig, new Vector3(0, 0, -4)).gameObject.AddComponent<MuseumRadialClamp>();
		playerPivot.center = center;
		playerPivot.target = conway.transform;
		playerPivot.range = new Vector2(2, 12);
		foreach (var name in new[] { "ActorPivot", "ActorPivotTop" }) Scenes.Make(name, rig).AddComponent<CameraActor>();
		foreach (var name in new[] { "MuseumCameraPivot", "MuseumCameraPivotTop" })
		{
			var pivot = Scenes.Make(name, rig);
			pivot.transform.localPosition = new Vector3(0, 3, -14);
			pivot.AddComponent<MuseumCameraPivot>().target = playerPivot.transform;
		}
		var central = Scenes.Make("Central", rig.transform.Find("MuseumCameraPivot").gameObject);
		var elevation = Scenes.Make("Elevation", central).AddComponent<MuseumCameraElevation>();
		elevation.target = playerPivot.transform;
		elevation.limits = new Vector2(-30, 60);
		elevation.threshold = new Vector2(-0.5f, 0.5f);
		var camera = GameObject.Find("Main Camera");
		camera.transform.position = new Vector3(0, 14, -18);
		camera.transform.LookAt(new Vector3(0, 0, 2));

		var weather = Root("MuseumWeather", Vector3.zero).AddComponent<MuseumWeather>();
		weather.sky = Prefabs.Blank("Sky", weather.gameObject).transform;
		weather.backlight = Prefabs.Blank("Backlight", weather.gameObject).transform;
		weather.entranceTruck = Prefabs.Blank("EntranceTruck", weather.gameObject).transform;
		weather.entranceOutside = Prefabs.Blank("EntranceOutside", weather.gameObject).transform;
		// The rain's haze over the sky, its texture running down.
		Prefabs.Blank("RainHaze", weather.gameObject).AddComponent<MuseumRainHaze>().speed = 0.2f;

		// The platform rides its clip from the ground (time 0) to the top (time 1); the clip's events
		// set the floor halfway and end the ride at either end. Its Up actor stands at the ground, its Down
		// actor at the top.
		var elevatorObject = Root("MuseumElevator", new Vector3(6, 0, 0));
		var elevatorAnimation = Scenes.Anim(elevatorObject, 1f, "MuseumElevatorPlatform");
		elevatorAnimation.playAutomatically = false;
		elevatorAnimation["MuseumElevatorPlatform"].clip.SetCurve("Platform", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0, 0, 1, top));
		var elevator = elevatorObject.AddComponent<MuseumElevator>();
		elevator.travelDuration = 8f;
		elevator.platform = Point("Platform", elevatorObject, Vector3.zero);
		// The party's spots ride on the platform.
		elevator.spots = new Transform[4];
		for (int i = 0; i < 4; i++) elevator.spots[i] = Point("Spot" + i, elevator.platform.gameObject, new Vector3(i * 0.8f - 1.2f, 0, 0));
		elevator.upActor = ActorOn(Scenes.Make("ElevatorUp", elevatorObject), "Elevator", "Up", "elevator-up");
		elevator.upActor.GetComponent<EventAction>().lockEvent = "elevator-up-lock";
		elevator.downActor = ActorOn(Scenes.Make("ElevatorDown", elevatorObject), "Elevator", "Down", "elevator-down");
		elevator.downActor.GetComponent<EventAction>().lockEvent = "elevator-down-lock";
		elevator.downActor.transform.localPosition = Vector3.up * top;
		elevator.cameraControl = elevatorView.transform;
		elevator.exitTop = Point("ExitTop", elevatorObject, new Vector3(0, top, -3));
		elevator.exitBottom = Point("ExitBottom", elevatorObject, new Vector3(0, 0, -3));
		elevator.backlight = Prefabs.Blank("Backlight", elevatorObject).transform;
		elevator.backdrop = Prefabs.Blank("Backdrop", elevatorObject).transform;
		elevator.shadow = Prefabs.Blank("Shadow", elevatorObject).transform;
		elevator.cabLight = Scenes.Make("CabLight", elevatorObject).AddComponent<Light>();
		elevator.elevationOffset = Point("ElevationOffset", elevatorObject, Vector3.zero);
		// The Elevator control, which the ride holds and moves, keeps the platform in its view.
		elevatorView.AddComponent<MuseumElevatorCameraTrack>().platform = elevator.platform;
		ClipEvents(elevatorObject, "MuseumElevatorPlatform", new[] { 0.5f, 1f, 0f }, new[] { "OnElevatorThreshold", "OnElevatorTop", "OnElevatorGround" });

		// The floors (after the elevator, whose Start a saved upper floor needs first): each one's walkable
		// ground goes with its dwellings, which the floor events show and hide.
		var museum = Root("Museum", Vector3.zero).AddComponent<Museum>();
		var lower = Point("LowerDwellings", museum.gameObject, Vector3.zero);
		var upper = Point("UpperDwellings", museum.gameObject, Vector3.up * top);
		Ground("LowerFloor", lower.gameObject, Vector3.zero, new Vector3(40, 0, 40));
		Ground("UpperFloor", upper.gameObject, Vector3.zero, new Vector3(40, 0, 40));
		museum.lower = new[] { lower };
		museum.upper = new[] { upper };
		// Where the console's jumps (and a save on the upper floor) put the party: root markers, the
		// exhibits' label stands around the lower floor.
		Root("_JumpEntrance", new Vector3(0, 0, -8));
		Root("_JumpLowerElevator", new Vector3(6, 0, -3));
		Root("_JumpUpperElevator", new Vector3(6, top, -3));
		Root("_JumpInformationDesk", new Vector3(-6, 0, -2));
		Root("_JumpJulianPickup", new Vector3(0, top, 4));
		for (int i = 0; i < MuseumExhibits.Length; i++)
		{
			float angle = i * Mathf.PI * 2 / MuseumExhibits.Length;
			Root("Actor" + MuseumExhibits[i] + "LabelStand", new Vector3(Mathf.Sin(angle) * 14, 0, Mathf.Cos(angle) * 14));
		}

		// The umbrella icon in the screen's corner (viewport position). Its screen-space action takes a click
		// where the cursor's point shows in its box (holding the cursor's press back); the button on it, its line
		// art, shows and hides with its GUITrigger's box, which takes a click on the rest of that box.
		var umbrellaIconRoot = Root("UmbrellaIcon", new Vector3(0.9f, 0.06f, 0));
		umbrellaIconRoot.AddComponent<MeshRenderer>().material = new Material("umbrella-icon");
		var umbrellaButton = Scenes.Make("UmbrellaButton", umbrellaIconRoot);
		umbrellaButton.AddComponent<MeshRenderer>().material = new Material("umbrella-icon");
		umbrellaButton.transform.localScale = Vector3.one * 0.04f;
		var umbrellaIcon = umbrellaButton.AddComponent<MuseumUmbrellaIcon>();
		umbrellaIcon.screenSpace = true;
		umbrellaIcon.correctAspectRatio = true;
		var umbrellaTrigger = umbrellaButton.AddComponent<GUITrigger>();
		umbrellaTrigger.screenSpace = true;
		umbrellaTrigger.extents = new Vector2(0.06f, 0.08f);
		var umbrellaOfConway = conway.GetComponent<MuseumCharacterUmbrella>();
		umbrellaButton.AddComponent<MuseumUmbrellaAction>().umbrella = umbrellaOfConway;
		var screenSpaceUmbrella = umbrellaIconRoot.AddComponent<ScreenSpaceMuseumUmbrellaAction>();
		screenSpaceUmbrella.umbrella = umbrellaOfConway;
		screenSpaceUmbrella.triggerExtents = new Vector2(0.2f, 0.16f);

		MuseumDwellings(conway, shannon, hound, museum, elevation, top);
		MuseumSoundsAndSigns(weather);

		// The bird's pick-up on the roof: the circling bird, the swooping one, the tossed umbrellas.
		var circlingObject = Root("MuseumJulianCircling", Vector3.up * (top + 20));
		var circling = circlingObject.AddComponent<MuseumJulianCircling>();
		// Its arc (degrees a second) swings it out of the camera's view and back in a few seconds.
		circling.speed = 30f;
		var circlingBird = Scenes.Make("Julian", circlingObject);
		Loops(circlingBird.AddComponent<Animation>(), "JulianFlightFlap");
		circling.julian = circlingBird.transform;
		circling.cameraPivot = rig.transform.Find("MuseumCameraPivot");
		circling.payloads = new[] { Point("Payload", circlingObject, Vector3.zero) };
		var pickupObject = Root("MuseumJulianPickup", new Vector3(0, top, 6));
		var pickup = pickupObject.AddComponent<MuseumJulianPickup>();
		pickup.circling = circling;
		var julian = Scenes.Make("JulianPickup", pickupObject);
		Scenes.Anim(julian, 6f, "MuseumJulianPickup");
		julian.AddComponent<MuseumJulianPickupEvents>().pickup = pickup;
		ClipEvents(julian, "MuseumJulianPickup", new[] { 0.2f, 0.4f, 0.5f, 0.6f, 0.7f, 1f }, new[] { "OnLightning", "OnPickupHound", "OnPickupConway", "OnPickupShannon", "OnPickupEzra", "OnPickupEnd" });
		pickup.julian = julian.transform;
		var umbrellas = Scenes.Make("Umbrellas", pickupObject);
		Scenes.Anim(umbrellas, 2f, "MuseumUmbrellaSpin");
		Prefabs.Blank("Umbrella1", umbrellas);
		pickup.umbrellas = umbrellas.transform;
		pickup.conway = conway;
		pickup.ezra = ezra;
		pickup.shannon = shannon;
		pickup.hound = hound;
		pickup.conwayPosition = Point("ConwayPickup", pickupObject, new Vector3(0, 0, 0));
		pickup.shannonPosition = Point("ShannonPickup", pickupObject, new Vector3(1, 0, 0));
		pickup.houndPosition = Point("HoundPickup", pickupObject, new Vector3(-1, 0, 0));
		pickup.ezraPosition = Point("EzraPickup", pickupObject, new Vector3(3, 0, 1));
		pickup.delayUntilPickup = 2f;
		// Ezra's call brings the bird down; the circling one leaves once out of view.
		Talk(ActorOn(Scenes.Make("EzraTalk", ezra.gameObject), "Ezra"), Conversation("julian-pickup", "Ezra", "(Ezra calls his brother down from the storm.)", Events("talk-to-ezra", "stop-julian-circling")));

		ActivateRoots();
	}

	/// <summary>An exhibit's place on the lower floor's ring (its label stand), raised to a floor.</summary>
	static Vector3 Exhibit(string name, float y = 0)
	{
		float angle = System.Array.IndexOf(MuseumExhibits, name) * Mathf.PI * 2 / MuseumExhibits.Length;
		return new Vector3(Mathf.Sin(angle) * 14, y, Mathf.Cos(angle) * 14);
	}

	static Transform[] Blanks(GameObject parent, params string[] names)
	{
		return System.Array.ConvertAll(names, n => Prefabs.Blank(n, parent).transform);
	}

	/// <summary>A trigger box of the museum (on the layer the cursor's ray passes through).</summary>
	static GameObject Zone(string name, GameObject parent, Vector3 position, Vector3 size)
	{
		var go = parent ? Scenes.Make(name, parent) : Root(name, Vector3.zero);
		go.transform.position = position;
		go.layer = 2;
		Scenes.Trigger(go).size = size;
		return go;
	}

	/// <summary>The museum's dwellings: the lower ones that light up as the player comes near (and one at the
	/// edge that takes their light), the greenhouse, houseboat and trailer that the party enters, the cabin and
	/// Flora's story inside it, a dweller who greets the player, the upper greenhouse that decays with each
	/// visit; the camera's culls and the bird's body in the ceilings as the camera goes between floors, the
	/// elevation's hint at the elevator, the hound's body.</summary>
	static void MuseumDwellings(CharacterManager conway, CharacterManager shannon, CharacterManager hound, Museum museum, MuseumCameraElevation elevation, float top)
	{
		// The camera is a trigger body that the culls and ceilings see.
		var camera = GameObject.Find("Main Camera");
		camera.layer = 2;
		camera.AddComponent<SphereCollider>().isTrigger = true;
		var lowerFloor = museum.lower[0].gameObject;
		var dwellings = new List<MuseumLowerDwelling>();
		foreach (var name in new[] { "Houseboat", "Camper" })
		{
			var dwelling = Zone(name + "Dwelling", lowerFloor, Exhibit(name), new Vector3(6, 4, 6)).AddComponent<MuseumLowerDwelling>();
			dwelling.emitObjects = Blanks(dwelling.gameObject, "Windows");
			dwelling.lightObjects = Blanks(dwelling.gameObject, "Lamp");
			dwelling.dimmedObjects = Blanks(dwelling.gameObject, "Walls");
			dwelling.blackoutObjects = Blanks(dwelling.gameObject, "Interior");
			dwelling.fadeoutObjects = Blanks(dwelling.gameObject, "Dark");
			dwelling.fadeinObjects = Blanks(dwelling.gameObject, "Lit");
			dwelling.blends = Blanks(dwelling.gameObject, "Glass");
			dwelling.lightsOnEvent = dwelling.lightsOffEvent = "";
			dwellings.Add(dwelling);
		}
		var peripheral = Prefabs.Blank("OverpassDwelling", lowerFloor).AddComponent<MuseumPeripheralDwelling>();
		peripheral.transform.position = Exhibit("Overpass");
		peripheral.parts = Blanks(peripheral.gameObject, "Deck");
		peripheral.nearby = dwellings.ToArray();
		peripheral.intensityFactor = 1;
		peripheral.minIntensity = 0.1f;

		// Entering: the greenhouse and the trailer take Conway, the houseboat Shannon.
		var enter = Root("MuseumEnterDwellings", Vector3.zero).AddComponent<MuseumEnterDwellings>();
		enter.conway = conway;
		enter.shannon = shannon;
		enter.dog = hound;
		foreach (var pair in new[] { new[] { "Greenhouse", "greenhouse" }, new[] { "Houseboat", "houseboat" }, new[] { "ConstructionTrailer", "trailer" } })
		{
			Vector3 at = Exhibit(pair[0]);
			ActorOn(Scenes.Make(pair[0], lowerFloor), pair[0], "Enter", "enter-" + pair[1], "Leave", "exit-" + pair[1]).transform.position = at;
			typeof(MuseumEnterDwellings).GetField(pair[1] + "EnterDestination").SetValue(enter, Point(pair[0] + "Inside", enter.gameObject, at * 1.1f));
			typeof(MuseumEnterDwellings).GetField(pair[1] + "ExitDestination").SetValue(enter, Point(pair[0] + "Outside", enter.gameObject, at * 0.85f));
		}

		// The cabin: Conway goes in alone, Flora's story rises as he does; her talk starts the tape and its end stops
		// it and walks him out.
		var cabin = Root("MuseumConwayCabinInteraction", Vector3.zero).AddComponent<MuseumConwayCabinInteraction>();
		cabin.conway = conway;
		cabin.shannon = shannon;
		cabin.dog = hound;
		cabin.insideCabinPosition = Point("InsideCabin", cabin.gameObject, Exhibit("Cabin1") * 1.1f);
		cabin.outsideCabinPosition = Point("OutsideCabin", cabin.gameObject, Exhibit("Cabin1") * 0.75f);
		cabin.floraStoryAudio = new AudioClip("flora-story", 60);
		ActorOn(Scenes.Make("Cabin", lowerFloor), "Cabin", "Enter", "conway-enters-cabin").transform.position = Exhibit("Cabin1") * 0.82f;
		var flora = ActorOn(Scenes.Make("Flora", lowerFloor), "Flora");
		flora.transform.position = Exhibit("Cabin1") * 1.18f;
		Talk(flora, Conversation("end-flora-conversation,conway-exits-cabin,stop-tape", "Flora", "(Flora tells of the cabin.)", Events("start-tape")));

		// A dweller on the lower floor greets the player who comes by the camper.
		var dweller = Character("Dweller", Exhibit("Camper") * 1.2f);
		var greeting = Zone("DwellerZone", null, Exhibit("Camper") * 0.9f, new Vector3(8, 4, 8)).AddComponent<MuseumDweller>();
		greeting.dweller = dweller;
		greeting.waitPosition = Point("DwellerWait", greeting.gameObject, Vector3.zero);
		greeting.waitPosition.position = dweller.transform.position;
		greeting.greetPosition = Point("DwellerGreet", greeting.gameObject, Vector3.zero);
		greeting.enableEvent = "museum-enter-lower";
		greeting.disableEvent = "museum-enter-upper";

		// The upper greenhouse: each visit (the player in it, then the camera leaving the upper floor's view of
		// it) takes it a phase further, its trees wetter and fewer.
		var upperGreenhouse = Zone("UpperGreenhouse", museum.upper[0].gameObject, Vector3.up * (top + 10), new Vector3(80, 24, 80));
		var trees = Scenes.Make("Trees", upperGreenhouse);
		var greenhouse = upperGreenhouse.AddComponent<MuseumGreenhouse>();
		greenhouse.billboards = new Transform[12];
		for (int i = 0; i < 12; i++) greenhouse.billboards[i] = Prefabs.Blank("Tree" + i, trees).transform;
		greenhouse.wetMaterial = new Material("wet-tree");
		var phases = new List<MuseumUpperDwellingPhase>();
		foreach (var label in new[] { "Whole", "WithoutFront", "WithoutFrontAndMiddle", "TreesOnly", "HalfTrees", "NoTrees" })
			phases.Add(new MuseumUpperDwellingPhase { label = label, gameObjects = new[] { Prefabs.Blank(label, upperGreenhouse) } });
		var decay = upperGreenhouse.AddComponent<MuseumUpperDwelling>();
		decay.phases = phases.ToArray();
		Zone("Visit", upperGreenhouse, Exhibit("Greenhouse", top), new Vector3(4, 4, 4)).AddComponent<MuseumUpperDwellingVisit>().dwelling = decay;

		// The upper floor's volume: the storm shows and the lower ceiling hides while the camera is up there.
		var upperVolume = Zone("UpperCull", null, Vector3.up * (top + 10), new Vector3(80, 20, 80));
		var hide = upperVolume.AddComponent<MuseumCull>();
		hide.mode = MuseumCullMode.Hide;
		hide.target = Prefabs.Blank("StormClouds", museum.gameObject);
		hide.target.transform.position = Vector3.up * (top + 30);
		var show = upperVolume.AddComponent<MuseumCull>();
		show.mode = MuseumCullMode.Show;
		show.target = Prefabs.Blank("LowerCeiling", museum.gameObject);
		show.target.transform.position = Vector3.up * (top - 2);
		// The bird's body shows through the ceiling of the floor the camera is on.
		var ceilings = new MuseumJulianCeiling[2];
		for (int i = 0; i < 2; i++)
		{
			ceilings[i] = Zone(i == 0 ? "JulianCeilingLower" : "JulianCeilingUpper", null, Vector3.up * (i == 0 ? 10 : top + 10), new Vector3(80, 20, 80)).AddComponent<MuseumJulianCeiling>();
			ceilings[i].julianBody = Prefabs.Blank("JulianBody", ceilings[i].gameObject).renderer;
		}
		ceilings[0].next = ceilings[1];
		ceilings[1].next = ceilings[0];
		ceilings[1].julianBody.enabled = false;

		// At the elevator the camera looks up the shaft.
		var hint = Zone("ElevatorElevationHint", null, new Vector3(6, 6, 0), new Vector3(6, 14, 6)).AddComponent<MuseumCameraElevationHint>();
		hint.elevation = elevation;
		hint.target = conway.transform;

		hound.gameObject.AddComponent<MuseumHound>().body = Prefabs.Blank("Body", hound.gameObject).renderer;
	}

	/// <summary>The museum's sounds (the floors' ambiences under their tags, the elevator, thunder, the tape, the
	/// umbrella), the truck at the entrance with its hazard lights, the information desk's sign, the dialog
	/// typography that Ezra's talk switches to his.</summary>
	static void MuseumSoundsAndSigns(MuseumWeather weather)
	{
		var soundsObject = Root("MuseumSounds", Vector3.zero);
		foreach (var floor in new[] { "downstairs", "upstairs" })
		{
			var ambience = Scenes.Make(floor, soundsObject).AddComponent<AudioSource>();
			ambience.clip = new AudioClip("museum-" + floor, 30);
			ambience.loop = true;
			ambience.gameObject.AddComponent<LocalSound>().tags = new List<string> { floor };
		}
		var sounds = soundsObject.AddComponent<MuseumSounds>();
		sounds.thunderSounds = new List<AudioClip> { new AudioClip("thunder-1", 4), new AudioClip("thunder-2", 5) };
		sounds.elevatorAudio = new AudioClip("museum-elevator", 8);
		sounds.julianThunderAudio = new AudioClip("julian-thunder", 4);
		sounds.tapeRunningClip = new AudioClip("tape-running", 10);
		sounds.tapeStartClip = new AudioClip("tape-start", 1);
		sounds.tapeStopClip = new AudioClip("tape-stop", 1);
		sounds.umbrellaOpenClip = new AudioClip("umbrella-open", 1);
		sounds.umbrellaCloseClip = new AudioClip("umbrella-close", 1);

		var truck = weather.entranceTruck.gameObject.AddComponent<MuseumTruck>();
		truck.body = Prefabs.Blank("Body", truck.gameObject).transform;
		truck.hazards = Prefabs.Blank("Hazards", truck.gameObject).transform;

		Prefabs.Blank("InformationSign", Root("InformationDesk", new Vector3(-6, 2, -2))).AddComponent<MuseumBillboard>();

		var typography = Root("MuseumTypography", Vector3.zero).AddComponent<MuseumTypography>();
		typography.ezraEventName = "talk-to-ezra";
		typography.defaultTextRendererPrefab = Prefabs.DialogText();
		typography.defaultTextRendererButtonPrefab = Prefabs.DialogButton();
		typography.ezraTextRendererPrefab = EzraText<TextRenderer>("EzraDialogText");
		typography.ezraTextRendererButtonPrefab = EzraText<TextRendererButton>("EzraDialogButton");
	}

	/// <summary>Ezra's dialog text (a button's too): the dialog layers in his hand.</summary>
	static GameObject EzraText<T>(string name) where T : TextRenderer
	{
		return EngineHost.Prefab(() => {
			var go = Scenes.Make(name);
			if (typeof(T) == typeof(TextRendererButton)) go.AddComponent<GUITrigger>().screenSpace = true;
			foreach (var layer in Prefabs.Text<T>(go, Prefabs.DialogTokens).layers) layer.guiText.material = new Material("ezra-hand");
			go.SetActive(true);
			return go;
		});
	}

	// MuseumParking: Ezra playing about the lot, Conway by the truck, the two switch zones, the
	// museum's entrance.

	public static void MuseumParking()
	{
		// Ezra comes out of the museum as the player; Conway waits by the truck, where walking up to him
		// hands the player to him.
		var conway = Character("Conway", new Vector3(-10, 0, 4));
		var ezra = Character("Ezra", new Vector3(0, 0, 0), "Player");
		MarkerFor(ezra);
		// The camera stands far off and narrow over the lot; its rig trails the camera actor (which trails the
		// player), and widens and looks higher as the player comes out toward the entrance.
		var rig = Root("CameraRig", Vector3.zero);
		rig.AddComponent<CameraRig>();
		var parkingRig = rig.AddComponent<MuseumParkingCameraRig>();
		parkingRig.focus = Point("Focus", rig, Vector3.up);
		var view = Scenes.Make("Default", parkingRig.focus.gameObject).AddComponent<CameraControl>();
		view.transform.localPosition = new Vector3(0, 70, -170);
		view.transform.LookAt(parkingRig.focus);
		view.weight = 1;
		var cameraActor = Scenes.Make("CameraActor", rig);
		cameraActor.AddComponent<CameraActor>();
		var lot = Root("MuseumParking", Vector3.zero);
		Ground("Lot", lot, Vector3.zero, new Vector3(40, 0, 40));

		// Ezra plays about Conway only while Conway is the player.
		var play = ezra.gameObject.AddComponent<MuseumParkingEzraPlay>();
		play.conway = conway;
		play.enabled = false;

		var toEzra = Root("EzraSwitchZone", new Vector3(10, 0, 0));
		toEzra.layer = 2;
		var toEzraTrigger = Scenes.Trigger(toEzra);
		toEzraTrigger.size = new Vector3(4, 4, 4);
		var ezraZone = toEzra.AddComponent<MuseumParkingEzraSwitchZone>();
		ezraZone.conway = conway;
		ezraZone.ezra = ezra;
		ezraZone.ezraPlay = play;
		ezraZone.cameraActor = cameraActor.transform;

		var toConway = Root("ConwaySwitchZone", new Vector3(-10, 0, 4));
		toConway.layer = 2;
		var toConwayTrigger = Scenes.Trigger(toConway);
		toConwayTrigger.size = new Vector3(6, 4, 6);
		var conwayZone = toConway.AddComponent<MuseumParkingConwaySwitchZone>();
		conwayZone.conway = conway;
		conwayZone.ezra = ezra;
		conwayZone.ezraPlay = play;
		conwayZone.cameraActor = cameraActor.transform;
		conwayZone.conwayTruckPosition = Point("ConwayTruck", toConway, Vector3.zero);

		// Ezra follows Conway as he comes up to the entrance, and plays again when he walks off.
		var followZone = Root("EzraFollowZone", new Vector3(4, 0, 8));
		followZone.layer = 2;
		Scenes.Trigger(followZone).size = new Vector3(8, 4, 8);
		var follow = followZone.AddComponent<MuseumParkingEzraFollowZone>();
		follow.conway = conway;
		follow.ezra = ezra;
		var ezraFollower = ezra.GetComponent<CharacterFollower>();
		ezraFollower.target = conway.agent;
		ezraFollower.enabled = false;

		// The visitors: Flora, whose talk brings Ezra to her side, and the band, gone once the visitors were
		// met and it is out of view.
		var flora = ActorAt("Flora", new Vector3(-4, 0, 8), "Flora");
		Talk(flora, Conversation("", "Flora", "(Flora tells of the museum.)", "<setGameVar name=\"museum-parking-met-visitors\" value=\"true\"/>" + Events("start-flora-conversation")));
		var blocking = Root("MuseumParkingBlocking", Vector3.zero).AddComponent<MuseumParkingBlocking>();
		blocking.ezra = ezra;
		blocking.ezraStandByFlora = Point("EzraStandByFlora", blocking.gameObject, new Vector3(-3, 0, 7));
		var band = Prefabs.Blank("Band", Root("BandStand", new Vector3(12, 0, 12))).AddComponent<MuseumParkingBand>();
		band.bandActor = ActorOn(Scenes.Make("BandActor", band.transform.parent.gameObject), "Band");
		band.bandMembers = new[] { Prefabs.Blank("Guitarist", band.gameObject), Prefabs.Blank("Drummer", band.gameObject) };

		// The way in: the party travels into the museum.
		var entrance = ActorAt("MuseumEntrance", new Vector3(4, 0, 10), "Museum");
		var enter = entrance.gameObject.AddComponent<TravelToSceneAction>();
		enter.action = "Enter";
		enter.condition = "";
		enter.movePlayer = false;
		enter.destinationSceneName = "Museum";

		ActivateRoots();
	}

	// Forest: the kitchen's camera and its clips, Shannon and Ezra, the hypnosis, the ending.

	public static void Forest()
	{
		var shannon = Character("Shannon", new Vector3(2, 0, 0));
		var ezra = Character("Ezra", new Vector3(3, 0, 0));

		var cameraObject = Root("ForestKitchenCamera", new Vector3(0, 2, -6));
		// Its first clip plays by itself from the start, as the Animation's default clip.
		var cameraAnimation = Scenes.Anim(cameraObject, 10f, "ForestKitchenCamera");
		cameraAnimation.AddClip(new AnimationClip { name = "ForestKitchenCameraHypnotize", length = 6f }, "ForestKitchenCameraHypnotize");
		var kitchenCamera = cameraObject.AddComponent<ForestKitchenCamera>();
		kitchenCamera.shannon = shannon;
		kitchenCamera.ezra = ezra;
		var stage = Root("ForestKitchen", Vector3.zero);
		kitchenCamera.shannonStop = Point("ShannonStop", stage, new Vector3(2, 0, 2));
		kitchenCamera.ezraStop = Point("EzraStop", stage, new Vector3(3, 0, 2));
		// The talks turn the TV's sound on, then bring the hypnosis's text and sound in; each darkens the screen as it
		// starts and lightens it at its end, the last slowly, after the hypnosis.
		kitchenCamera.doctorConversationOne = Conversation("advance-camera,dialog-lighten-fast", "Doctor", "(The doctor asks them to sit.)", Events("tv-sounds", "dialog-darken-fast"));
		kitchenCamera.shannonEzraConversation = Conversation("advance-camera,dialog-lighten-instant", "Shannon", "(Shannon and Ezra talk on the couch.)", Events("hypnosis-light-advance", "dialog-darken-instant"));
		kitchenCamera.doctorConversationTwo = Conversation("doctor-complete,hypnotize,hypnotize-camera,dialog-lighten-slow", "Doctor", "(The doctor begins.)", Events("hypnosis-light-advance", "hypnosis-sounds", "hypnosis-strong", "dialog-darken-slow"));
		kitchenCamera.tableConversationPosition = new Vector3(0.5f, 0.6f, 0);
		kitchenCamera.couchConversationPosition = new Vector3(0.5f, 0.4f, 0);
		ClipEvents(cameraObject, "ForestKitchenCamera", new[] { 0.3f, 0.6f, 0.9f }, new[] { "OnTable", "OnCouch", "OnTable" });
		ClipEvents(cameraObject, "ForestKitchenCameraHypnotize", new[] { 1f }, new[] { "OnHypnotizeComplete" });
		foreach (var couch in new[] { "ShannonCouch", "EzraCouch" })
		{
			var body = Prefabs.Blank(couch.Replace("Couch", "Body"), Root(couch, new Vector3(0, 0, 3)));
			body.GetComponent<MeshRenderer>().enabled = false;
		}

		var hypnosis = Root("ForestKitchenHypnosis", Vector3.zero).AddComponent<ForestKitchenHypnosis>();
		hypnosis.speed = 0.25f;
		hypnosis.trumanDisappearTime = 0.2f;
		hypnosis.knockoutObjects = new[] { Prefabs.Blank("Table", hypnosis.gameObject).transform };
		hypnosis.trees = Prefabs.Blank("Trees", hypnosis.gameObject).transform;
		hypnosis.truman = Point("Truman", hypnosis.gameObject, new Vector3(0, 0, 2));
		hypnosis.curtains = Point("Curtains", hypnosis.gameObject, new Vector3(0, 2, 5));

		hypnosis.trees.gameObject.AddComponent<ForestTrees>().timeScale = 0.1f;

		// The hound on the couch, or by Conway's chair if it has a name.
		var houndPlacement = Root("ForestKitchenHoundPlacement", Vector3.zero).AddComponent<ForestKitchenHoundPlacement>();
		houndPlacement.conwayHound = Prefabs.Blank("ConwayHound", houndPlacement.gameObject);
		houndPlacement.couchHound = Prefabs.Blank("CouchHound", houndPlacement.gameObject);
		// The hypnosis's text, stronger with each beat of it.
		var hypnosisText = Root("HypnosisText", Vector3.zero);
		hypnosisText.AddComponent<HypnosisText>();
		hypnosisText.AddComponent<ForestKitchenHypnosisTextController>();
		// The forest outside and the TV, its light flickering through its shows.
		var sounds = Root("ForestKitchenSounds", Vector3.zero).AddComponent<ForestKitchenSounds>();
		sounds.forestAudioClip = new AudioClip("forest", 30);
		sounds.compressedForestAudioClip = new AudioClip("forest-compressed", 30);
		sounds.tvAudioClip = new AudioClip("kitchen-tv", 20);
		var tv = Root("ForestKitchenTvShow", new Vector3(-2, 1, 3)).AddComponent<ForestKitchenTvShow>();
		tv.tvLight = tv.gameObject.AddComponent<Light>();
		tv.colors = new[] { new Color(0.6f, 0.7f, 1f), new Color(1f, 0.9f, 0.7f), Color.white };

		Root("ForestKitchenEnding", Vector3.zero).AddComponent<ForestKitchenEnding>();
		ActivateRoots();
	}
}
