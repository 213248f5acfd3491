// What the road stops hold beyond the managers (Scenes.cs), built as their scenes would hold them: the
// player on walkable ground with the marker, each stop's staging scripts with the clips, sounds and art
// they drive (blank placeholders), and the truck, whose action saves the stop as the map's location and
// loads the act's road map (LoadOverworld, LoadUnderworld). The drive-in theater needs no walking: it plays
// the film and its conversations, then returns by its own code. The road maps' places that lead here are
// in ScenesRoad.cs. The conversations are small placeholders that fire what the stops' scripts wait for.
using System.Collections.Generic;
using UnityEngine;

public static class ScenesRoadStops
{
	public static void Register()
	{
		Scenes.LevelContents["HighwayAirplane"] = HighwayAirplane;
		Scenes.LevelContents["HardTimesWreck"] = HardTimesWreck;
		Scenes.LevelContents["MeteorSighting"] = MeteorSighting;
		Scenes.LevelContents["MeteorCrater"] = MeteorCrater;
		Scenes.LevelContents["PhilMortonsVan"] = PhilMortonsVan;
		Scenes.LevelContents["DriveinTheater"] = DriveinTheater;
	}

	public const string MeteorConversation = "<conversation><scene name=\"intro\" nextScene=\"end\">"
		+ "<line speaker=\"Shannon\" event=\"pre-begin-meteor-event\">Look, up there. Something's falling.</line></scene></conversation>";
	public const string PhilConversation = "<conversation><scene name=\"intro\" nextScene=\"end\">"
		+ "<line speaker=\"Phil\" event=\"hound-sniff\">Don't mind the dogs. They only want to know you.</line></scene></conversation>";
	public const string DogConversation = "<conversation><scene name=\"intro\" nextScene=\"end\">"
		+ "<line speaker=\"Conway\">(The dog sniffs Conway's hand.)</line></scene></conversation>";

	/// <summary>A theater conversation: stay (its variable set) or leave; the third ends the film.</summary>
	static TextAsset TheaterConversation(string endingEvent, string stayVariable)
	{
		string options = stayVariable == null ? ""
			: "<option goto=\"end\" variableChange=\"" + stayVariable + "=true\">Stay.</option><option goto=\"end\">Leave.</option>";
		return new TextAsset("<conversation endingEvent=\"" + endingEvent + "\"><scene name=\"intro\"" + (stayVariable == null ? " nextScene=\"end\">" : ">")
			+ (stayVariable == null ? "<line speaker=\"Conway\" event=\"end-movie\">That's the end of the picture.</line>"
				: "<line speaker=\"Shannon\">Another reel's coming on.</line>") + options + "</scene></conversation>");
	}

	static GameObject Obj(string name, GameObject parent, Vector3 position)
	{
		var go = Scenes.Make(name, parent);
		go.transform.position = position;
		return go;
	}

	/// <summary>An Animation whose states play from the start and loop, as the scene's clips do.</summary>
	static Animation Looping(GameObject go, params string[] states)
	{
		var animation = Scenes.Anim(go, 1f, states);
		foreach (string state in states) animation[state].wrapMode = WrapMode.Loop;
		return animation;
	}

	/// <summary>The stop's walkable ground with its MarkerTrigger, Conway (the player, on the layer clicks
	/// pass) and the marker he follows.</summary>
	static CharacterManager Walkable(GameObject root, Vector3 start)
	{
		var ground = Obj("Ground", root, Vector3.zero);
		var box = ground.AddComponent<BoxCollider>();
		box.size = new Vector3(60, 1, 60);
		box.center = new Vector3(0, -0.5f, 0);
		ground.AddComponent<MarkerTrigger>();

		var conway = Obj("Conway", root, start);
		conway.tag = "Player";
		conway.layer = 2;
		conway.AddComponent<NavMeshAgent>();
		conway.AddComponent<BoxCollider>();
		Scenes.Anim(conway, 1f, "ConwayIdle", "ConwayWalk", "ConwayRun");
		conway.AddComponent<CharacterPlatformMovement>();
		conway.AddComponent<CharacterPointOfInterest>().head = Obj("Head", conway, start + Vector3.up * 1.8f).transform;
		var manager = conway.AddComponent<CharacterManager>();
		manager.focus = Obj("Focus", conway, start + Vector3.up * 1.5f).transform;
		ScenesRoad.Marker(root, conway.GetComponent<NavMeshAgent>());
		return manager;
	}

	/// <summary>An actor whose trigger the player walks into (clicks pass through it to the ground).</summary>
	static Actor ActorAt(string name, GameObject parent, Vector3 position, string label)
	{
		var go = Obj(name, parent, position);
		go.layer = 2;
		Scenes.Trigger(go).size = new Vector3(3, 3, 3);
		return Scenes.Actor(go, label);
	}

	static T Action<T>(Actor actor, string action) where T : ActorAction
	{
		var a = actor.gameObject.AddComponent<T>();
		a.action = action;
		a.condition = "";
		a.movePlayer = false;
		return a;
	}

	/// <summary>The player's truck: leaving saves the stop as the road map's location and loads the map.</summary>
	static Actor TruckToOverworld(GameObject root, Vector3 position, string location)
	{
		var truck = ActorAt("Truck", root, position, "Truck");
		Action<SwitchToOverworldAction>(truck, "Leave").currentOverworldLocationName = location;
		return truck;
	}

	static DialogAction Talk(Actor actor, string conversation)
	{
		var talk = Action<DialogAction>(actor, "Talk");
		talk.conversation = new TextAsset(conversation);
		talk.dialogLineCount = 4;
		return talk;
	}

	// HighwayAirplane (act I): men push an airplane down the highway; Conway, limping or not, and Shannon,
	// if she rides along, watch from the truck.

	public static void HighwayAirplane()
	{
		var root = Scenes.Make("_HighwayAirplane");
		var conway = Walkable(root, new Vector3(0, 0, -4));
		var bodies = Scenes.Make("_ConwayBodies", root).AddComponent<HighwayAirplaneConway>();
		bodies.conway = Prefabs.Blank("ConwayBody", conway.gameObject).transform;
		bodies.conwayWithLimp = Prefabs.Blank("ConwayBodyLimp", conway.gameObject).transform;
		bodies.conway.gameObject.SetActive(false);
		bodies.conwayWithLimp.gameObject.SetActive(false);
		var shannon = Obj("Shannon", root, new Vector3(-2, 0, -5));
		shannon.layer = 2;
		Prefabs.Blank("ShannonBody", shannon);
		shannon.AddComponent<HighwayAirplaneShannon>();

		var plane = Obj("Airplane", root, new Vector3(6, 0, 0)).AddComponent<HighwayAirplane>();
		plane.root = Scenes.Make("Root", plane.gameObject).transform;
		plane.pivot = Scenes.Make("Pivot", plane.root.gameObject).transform;
		Prefabs.Blank("Fuselage", plane.pivot.gameObject);
		plane.wheels = Prefabs.Blank("Wheels", plane.pivot.gameObject).transform;
		var man1 = Looping(Prefabs.Blank("Man1", plane.root.gameObject), "HighwayAirplaneMan1Pushing");
		var man2 = Looping(Prefabs.Blank("Man2", plane.root.gameObject), "HighwayAirplaneMan2Pushing");
		plane.man1 = man1.transform;
		plane.man2 = man2.transform;

		var truck = TruckToOverworld(root, new Vector3(-5, 0, -1), "Airplane");
		plane.truckBody = Prefabs.Blank("TruckBody", truck.gameObject).transform;
		plane.truckGlow = Prefabs.Blank("TruckGlow", truck.gameObject).transform;
		plane.truckLines = Prefabs.Blank("TruckLines", truck.gameObject).transform;
		Scenes.Make("_Sounds", root).AddComponent<HighwayAirplaneSounds>().highwayBackgroundSound = new AudioClip("highway-background", 10f);
		root.SetActive(true);
		man1.Play("HighwayAirplaneMan1Pushing");
		man2.Play("HighwayAirplaneMan2Pushing");
	}

	// HardTimesWreck: a wrecked truck with its hazards blinking, its shadows cast from the lamp, a dog that
	// comes out once Conway walks near, the ambience and the suspense rising under it.

	public static void HardTimesWreck()
	{
		var root = Scenes.Make("_HardTimesWreck");
		Walkable(root, new Vector3(0, 0, -4));
		var wreck = Scenes.Make("_Wreck", root).AddComponent<HardTimesWreck>();
		wreck.ambienceSound = new AudioClip("wreck-ambience", 10f);
		wreck.suspenseSound = new AudioClip("wreck-suspense", 10f);

		var wreckTruck = Obj("WreckedTruck", root, new Vector3(4, 0, 3)).AddComponent<HardTimesWreckTruck>();
		wreckTruck.body = Prefabs.Blank("Body", wreckTruck.gameObject).transform;
		wreckTruck.hazards = Prefabs.Blank("Hazards", wreckTruck.gameObject).transform;
		var shadows = Obj("Shadows", root, Vector3.zero).AddComponent<HardTimesWreckShadow>();
		shadows.origin = Obj("Lamp", root, new Vector3(0, 4, 6)).transform;
		shadows.spots = new List<HardTimesWreckShadowSpot> {
			new HardTimesWreckShadowSpot { origin = Obj("Cab", wreckTruck.gameObject, new Vector3(4, 2, 3)).transform, shadow = Prefabs.Blank("CabShadow", root).transform } };

		var dog = ActorAt("Dog", root, new Vector3(6, 0, 6), "Dog");
		Talk(dog, DogConversation);
		var near = Obj("DogTrigger", root, new Vector3(5, 0, 5));
		near.layer = 2;
		Scenes.Trigger(near).size = new Vector3(8, 3, 8);
		near.AddComponent<HardTimesWreckActivateDogTrigger>().dogActor = dog;

		TruckToOverworld(root, new Vector3(-5, 0, -1), "Wreck");
		root.SetActive(true);
	}

	// MeteorSighting: the truck stopped at night under the stars; Shannon's conversation cues the meteor
	// event, the camera's clip enters the meteor, the meteor falls, and the truck can drive away.

	public static void MeteorSighting()
	{
		var root = Scenes.Make("_MeteorSighting");
		Walkable(root, new Vector3(0, 0, -4));

		var sighting = Scenes.Make("_Sighting", root);
		// The clips wait for their scripts to play them.
		var fall = Scenes.Anim(sighting, 0.5f, "MeteorSightingMeteorFall");
		fall.playAutomatically = false;
		fall["MeteorSightingMeteorFall"].clip.AddEvent(new AnimationEvent { functionName = "OnFallStart", time = 0.01f });
		fall["MeteorSightingMeteorFall"].clip.AddEvent(new AnimationEvent { functionName = "OnFallEnd", time = 0.49f });
		var meteor = sighting.AddComponent<MeteorSighting>();
		meteor.ambientIntensity = 0.5f;
		meteor.ambientAlbedoObjects = new[] { Prefabs.Blank("Hills", root).transform };
		meteor.ambientEmitObjects = new[] { Prefabs.Blank("Road", root).transform };
		meteor.tail = Prefabs.Blank("Tail", sighting).transform;
		meteor.meteor = Prefabs.Blank("Meteor", sighting).transform;
		meteor.meteorGlow = Prefabs.Blank("MeteorGlow", sighting).transform;
		meteor.meteorLight = Scenes.Make("MeteorLight", sighting).AddComponent<Light>();
		meteor.meteorLight.intensity = 1f;

		var space = Obj("Space", root, Vector3.zero);
		space.AddComponent<MeteorSightingSpace>();
		var stars = Scenes.Make("Stars", space);
		stars.AddComponent<MeshFilter>();
		stars.AddComponent<MeshRenderer>().material = new Material("stars");
		stars.AddComponent<MeteorSightingStars>().starCount = 200;
		Scenes.Make("_Sounds", root).AddComponent<MeteorSightingSounds>().meteorSound = new AudioClip("meteor", 6f);

		// The camera's clip, slowed by its script, enters the meteor a tenth of the way in.
		var cam = GameObject.FindWithTag("MainCamera");
		var camClip = Scenes.Anim(cam, 1f, "MeteorSightingCamera");
		camClip.playAutomatically = false;
		camClip["MeteorSightingCamera"].clip.AddEvent(new AnimationEvent { functionName = "OnEnterMeteor", time = 0.1f });
		cam.AddComponent<MeteorSightingCamera>();

		var truck = TruckToOverworld(root, new Vector3(-5, 0, -1), "Meteor");
		truck.GetComponent<SwitchToOverworldAction>().action = "Drive away";
		var vibration = truck.gameObject.AddComponent<MeteorSightingTruck>();
		vibration.body = Prefabs.Blank("TruckBody", truck.gameObject).transform;
		vibration.hazards = Prefabs.Blank("Hazards", truck.gameObject).transform;
		var dialog = Scenes.Make("_Dialog", root).AddComponent<MeteorSightingDialog>();
		dialog.conversation = new TextAsset(MeteorConversation);
		dialog.dialogPosition = Obj("DialogPosition", root, new Vector3(0, 3, 0)).transform;
		dialog.driveAwayActor = truck;
		root.SetActive(true);
	}

	// MeteorCrater: Conway walks to the crater's edge among the workers, who turn to watch him; the
	// ambience fades in.

	public static void MeteorCrater()
	{
		var root = Scenes.Make("_MeteorCrater");
		var conway = Walkable(root, new Vector3(0, 0, -6));
		var crater = Scenes.Make("_Crater", root).AddComponent<MeteorCrater>();
		crater.conway = conway;
		crater.conwayInitialPosition = Obj("ConwayInitialPosition", root, new Vector3(0, 0, -3)).transform;

		var worker = Obj("Worker", root, new Vector3(4, 0, 2));
		worker.layer = 2;
		Scenes.Trigger(worker).size = new Vector3(6, 3, 6);
		Looping(worker, "StandingWorkerIdle");
		worker.AddComponent<CharacterPointOfInterest>().head = Obj("WorkerHead", worker, new Vector3(4, 1.8f, 2)).transform;
		var bystander = worker.AddComponent<MeteorCraterBystander>();
		bystander.torso = Prefabs.Blank("Torso", worker).transform;
		bystander.defaultTarget = Obj("Crater", root, new Vector3(0, 0, 8)).transform;

		var ambience = Scenes.Make("Ambience", root);
		ambience.AddComponent<AudioSource>().clip = new AudioClip("crater-ambience", 10f);
		ambience.GetComponent<AudioSource>().loop = true;
		ambience.AddComponent<LocalSound>().tags.Add("ambience");
		Scenes.Make("_Sound", root).AddComponent<MeteorCraterSound>();

		TruckToOverworld(root, new Vector3(-5, 0, -4), "Crater");
		root.SetActive(true);
		worker.GetComponent<Animation>().Play("StandingWorkerIdle");
	}

	// PhilMortonsVan (the underworld): Phil idles by his van; his talk sets the hounds sniffing.

	public static void PhilMortonsVan()
	{
		var root = Scenes.Make("_PhilMortonsVan");
		Walkable(root, new Vector3(0, 0, -4));
		var phil = ActorAt("Phil", root, new Vector3(4, 0, 2), "Phil");
		Looping(phil.gameObject, "PhilMortonsVanPhilIdle");
		Talk(phil, PhilConversation);
		var staging = Scenes.Make("_Staging", root).AddComponent<PhilMortonsVanStaging>();
		staging.phil = phil.transform;
		var hounds = Obj("Hounds", root, new Vector3(6, 0, 0));
		hounds.AddComponent<AudioSource>();
		hounds.AddComponent<PhilMortonsVanDogSniffSound>().sniffSounds = new List<AudioClip> { new AudioClip("sniff-1", 0.5f), new AudioClip("sniff-2", 0.5f) };

		var truck = ActorAt("Truck", root, new Vector3(-5, 0, -1), "Truck");
		Action<SwitchToUnderworldAction>(truck, "Leave").currentUnderworldLocationName = "PhilMortonsVan";
		root.SetActive(true);
		phil.GetComponent<Animation>().Play("PhilMortonsVanPhilIdle");
	}

	// DriveinTheater (act III): the film's reels cycle on the screen and light the lot while the camera
	// turns overhead; after the silent opening the conversations come, each staying or leaving.

	public static void DriveinTheater()
	{
		var root = Scenes.Make("_DriveinTheater");
		var film = Scenes.Make("_Film", root).AddComponent<DriveinTheaterFilm>();
		film.cutscenes = new DriveinTheaterCutscene[4];
		for (int i = 0; i < 4; i++)
			film.cutscenes[i] = new DriveinTheaterCutscene { gameObject = Prefabs.Blank("Reel" + (i + 1), root), timeout = 4f + i, luminance = 0.6f + 0.1f * i };

		var lighting = Scenes.Make("_Lighting", root).AddComponent<DriveinTheaterLighting>();
		lighting.screenLight = Scenes.Make("ScreenLight", root).AddComponent<Light>();
		lighting.screenLight.intensity = 1f;
		lighting.ambientLight = Scenes.Make("AmbientLight", root).AddComponent<Light>();
		lighting.screen = Prefabs.Blank("Screen", root).transform;
		lighting.screenGlow = Prefabs.Blank("ScreenGlow", root).transform;
		lighting.projectorGlow = Prefabs.Blank("ProjectorGlow", root).transform;
		lighting.projectorGlow.position = new Vector3(0, 3, -20);
		lighting.neonGlow = Prefabs.Blank("NeonGlow", root).transform;
		lighting.truckHeadlight = Prefabs.Blank("TruckHeadlight", root).transform;
		lighting.truckHeadlightControl = Scenes.Make("TruckHeadlightControl", root).transform;
		lighting.bikeHeadlight = Prefabs.Blank("BikeHeadlight", root).transform;
		lighting.bikeHeadlightControl = Scenes.Make("BikeHeadlightControl", root).transform;

		// The sky's camera turns; the main camera, where the conversations show, stays still.
		var sky = Scenes.Make("SkyCamera", root);
		sky.AddComponent<Camera>();
		sky.AddComponent<DriveinTheaterCamera>().speed = 2f;

		AudioEventManager.main.clips.Add(new AudioClip("film-sound", 60f));
		var staging = Scenes.Make("_Staging", root).AddComponent<DriveinTheaterStaging>();
		staging.conversation = TheaterConversation("end-theater-conversation", "overworld-theater-one-stay");
		staging.conversationTwo = TheaterConversation("end-theater-conversation-two", "overworld-theater-two-stay");
		staging.conversationThree = TheaterConversation("end-theater-conversation-three", null);
		root.SetActive(true);
	}
}
