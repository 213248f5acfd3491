// The Bureau's own parts beyond its elevator, runaround and reception (ScenesActTwo.Bureau calls Parts before
// it activates its roots): the lobby's TV and the clerks watching it, the bears, fans, hermit crabs and
// wanderers, the offices' seated clerks and files, the sounds, and outside the street, the truck, the bike,
// the barrier, the harbour's sailboat and tugboat. Blank art; the clips are placeholders.
using System.Collections.Generic;
using UnityEngine;

public static class ScenesBureau
{
	static Transform Point(string name, GameObject parent, Vector3 localPosition)
	{
		return ScenesActTwo.Point(name, parent, localPosition);
	}

	static AudioSource Source(GameObject go, string clip, bool loop = true)
	{
		var source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, 10f);
		source.loop = loop;
		return source;
	}

	/// <summary>A looping sound in the scene whose tag fades reach it.</summary>
	static LocalSound Sound(string name, GameObject parent, string clip, params string[] tags)
	{
		var go = Scenes.Make(name, parent);
		Source(go, clip);
		var sound = go.AddComponent<LocalSound>();
		sound.tags = new List<string>(tags);
		return sound;
	}

	/// <summary>Builds the parts; returns the clerks watching the lobby's TV, whom the receptionist checks on (her
	/// grotesques: the runaround's clerks upstairs open one at a time, by BureauRickInterception).</summary>
	public static List<Actor> Parts(CharacterManager conway, CharacterManager shannon, GameObject bureau, GameObject cab, BureauLighting lighting)
	{
		float offices = ScenesActTwo.BureauFloorHeight;

		// The lobby's TV and the clerks in front of it: their sound waits for tv-on; each clerk's Talk comes
		// with the receptionist's check on them.
		var tvRoom = ScenesActTwo.Root("BureauTvGrotesques", new Vector3(-12, 0, 3));
		tvRoom.AddComponent<BureauTvGrotesquesSound>();
		var tv = Prefabs.Blank("Tv", tvRoom);
		tv.transform.localPosition = new Vector3(-2, 1, 0);
		tv.AddComponent<BureauTvShow>();
		Sound("TvSound", tv, "tv-show", "tv");
		// The TV's drone, which fades as the pipe organ is about to start.
		Sound("TvDrone", tv, "bureau-drone", "tv-drone");
		var grotesques = new List<Actor>();
		foreach (string label in new[] { "Clerk", "Old clerk" })
		{
			var clerk = Scenes.Make(label.Replace(" ", ""), tvRoom);
			clerk.transform.localPosition = new Vector3(0, 0, grotesques.Count * 4 - 2);
			var actor = ScenesActTwo.ActorOn(Scenes.Make("Talk", clerk), label);
			ScenesActTwo.Talk(actor, ScenesActTwo.Conversation("", label, "(The clerk keeps an eye on the TV.)")).condition = "bureau-intro-talked-to-receptionist";
			actor.gameObject.AddComponent<BureauTvGrotesque>();
			grotesques.Add(actor);
		}

		// The bears in the lobby, which turn their heads to the player while he is near them.
		var bearArea = ScenesActTwo.Root("BureauBears", new Vector3(12, 0, 10));
		bearArea.layer = 2;
		Scenes.Trigger(bearArea).size = new Vector3(10, 4, 8);
		var bearManager = bearArea.AddComponent<BureauBearManager>();
		bearManager.pointsOfInterest = new[] { Point("Window", bearArea, new Vector3(0, 2, 6)), Point("Door", bearArea, new Vector3(-6, 2, 0)) };
		var bears = new List<BureauBear>();
		for (int i = 0; i < 2; i++)
		{
			var body = Prefabs.Blank("Bear" + (i + 1), bearArea);
			body.transform.localPosition = new Vector3(i * 4 - 2, 0, 3);
			Scenes.Anim(body, 4f, "BearIdle")["BearIdle"].wrapMode = WrapMode.Loop;
			var bear = body.AddComponent<BureauBear>();
			bear.head = Point("Head", body, Vector3.up * 1.5f);
			bear.pointsOfInterest = new Transform[0];
			bears.Add(bear);
		}
		bearManager.bears = bears.ToArray();

		// Ceiling fans over the lobby, the files' lamp on the offices' floor (both follow the lights).
		for (int i = 0; i < 2; i++)
		{
			var fan = Prefabs.Blank("CeilingFan" + (i + 1), bureau);
			fan.transform.localPosition = new Vector3(i * 8 - 4, 5, 4);
			fan.AddComponent<BureauFan>().speedFactor = 120;
		}
		var files = Prefabs.Blank("BureauFiles", bureau);
		files.transform.localPosition = new Vector3(-12, offices, 8);
		files.AddComponent<BureauFiles>().lampGlow = Prefabs.Blank("LampGlow", files).transform;

		// The offices' seated clerks, who look up at a visitor who lingers near them.
		var seated = ScenesActTwo.Root("BureauSittingWorkers", new Vector3(-13, offices, 4));
		seated.layer = 2;
		Scenes.Trigger(seated).size = new Vector3(6, 4, 10);
		var sittingWorkers = new List<BureauWorker>();
		for (int i = 0; i < 2; i++)
		{
			var body = Prefabs.Blank("SittingWorker" + (i + 1), seated);
			body.transform.localPosition = new Vector3(-1, 0, i * 4 - 2);
			Scenes.Anim(body, 2f, "DeskWorkerWait")["DeskWorkerWait"].wrapMode = WrapMode.Loop;
			body.AddComponent<CharacterPointOfInterest>();
			var worker = body.AddComponent<BureauSittingWorker>();
			// The desk stays put in the room, so the clerk turns back to it once the visitor has gone.
			worker.defaultTarget = Point("Desk", seated, body.transform.localPosition + new Vector3(0, 1, 1));
			sittingWorkers.Add(worker);
		}
		var watch = seated.AddComponent<BureauWorkerTrigger>();
		watch.workers = sittingWorkers.ToArray();
		watch.watchEvent = "";
		watch.unwatchEvent = "";

		// Shannon looks through the boxes of records during Lula's search.
		var search = ScenesActTwo.Root("BureauSearchingThroughRecords", new Vector3(-6, offices, 12));
		var searching = search.AddComponent<BureauSearchingThroughRecords>();
		searching.shannonManager = shannon;
		searching.conwayManager = conway;
		searching.shannonCompanion = shannon.GetComponent<CharacterCompanion>();
		searching.lookingThroughBoxesPosition = Point("Boxes", search, new Vector3(-1, 0, 3));
		searching.logbookPosition = Point("Logbook", search, new Vector3(0, 0, -1));

		// Two wanderers who walk between the lobby's corners, and to the dark corner with the lights down.
		for (int i = 0; i < 2; i++)
		{
			var wanderer = ScenesActTwo.Character("BureauWanderer" + (i + 1), new Vector3(-14, 0, 8 + i * 4)).gameObject.AddComponent<BureauWanderer>();
			wanderer.endpoints = new[] { Point("WanderA" + i, bureau, new Vector3(-14, 0, 8 + i * 4)), Point("WanderB" + i, bureau, new Vector3(-10, 0, 12 - i * 4)) };
			wanderer.darkEndpoint = Point("WanderDark" + i, bureau, new Vector3(-16, 0, 14));
			wanderer.callPosition = Point("WanderCall" + i, bureau, new Vector3(-1, 0, -3));
		}

		// The hermit crabs in the lounge and by the port, shown once bureau-hermit-crabs holds (the pipe organ's
		// start sets it); their actors let one crab of each place be talked to at a time.
		var crabs = ScenesActTwo.Root("BureauCrabs", Vector3.zero);
		var crabManager = crabs.AddComponent<BureauCrabManager>();
		crabManager.crabTransform = Scenes.Make("Crabs", crabs).transform;
		crabManager.actorTransform = Scenes.Make("CrabActors", crabs).transform;
		var crabActors = new List<Actor>();
		for (int i = 0; i < 4; i++)
		{
			var crabBody = Scenes.Make("Crab" + (i + 1), crabManager.crabTransform.gameObject);
			var crab = crabBody.AddComponent<BureauCrab>();
			crab.crabBase = Prefabs.Blank("Base", crabBody).transform;
			crab.crabLegs = Prefabs.Blank("Legs", crab.crabBase.gameObject).transform;
			crab.crabShell = Prefabs.Blank("Shell", crab.crabBase.gameObject).transform;
			crab.maxSpeed = 0.5f;
			// The x range's first end is its upper one, as Clip reads it.
			crab.xRange = i < 2 ? new Vector2(12, 8) : new Vector2(-8, -12);
			crab.zRange = i < 2 ? new Vector2(1, 5) : new Vector2(-6, -2);
			// One crab of each place is talked to at a time, at the place's spot.
			var place = Scenes.Make("CrabActor" + (i + 1), crabManager.actorTransform.gameObject);
			place.transform.position = i < 2 ? new Vector3(10, 0, 3) : new Vector3(-9, 0, -4);
			var actor = ScenesActTwo.ActorOn(Scenes.Make("Talk", place), "Hermit crab");
			ScenesActTwo.Talk(actor, ScenesActTwo.Conversation("cycle-crab-actor", "Hermit crab", "(The crab ducks into its shell.)"));
			crabActors.Add(actor);
		}
		crabManager.loungeCrabActors = crabActors.GetRange(0, 2).ToArray();
		crabManager.portCrabActors = crabActors.GetRange(2, 2).ToArray();

		// The lift waits while the cursor is over its open cab.
		var hold = Scenes.Make("ElevatorHold", cab);
		hold.transform.localPosition = new Vector3(0, 0.02f, 1.5f);
		hold.AddComponent<BoxCollider>().size = new Vector3(4, 0.02f, 2);
		hold.AddComponent<BureauElevatorHold>();

		// The sounds: the ambiences inside and outside, the elevator's music and bells.
		var sounds = ScenesActTwo.Root("BureauSounds", Vector3.zero).AddComponent<BureauSounds>();
		sounds.droneLoop = new AudioClip("bureau-drone", 20f);
		sounds.elevatorMusic = new AudioClip("elevator-music", 60f);
		sounds.elevatorCallBell = new AudioClip("elevator-call-bell", 1f);
		sounds.elevatorArriveBell = new AudioClip("elevator-arrive-bell", 1f);
		Sound("InsideAmbience", sounds.gameObject, "bureau-inside", "inside");
		Sound("OutsideAmbience", sounds.gameObject, "bureau-outside", "outside");

		// The lobby's front hides while the player is inside.
		var lobby = ScenesActTwo.Root("LobbyToggle", new Vector3(0, 1, 0));
		lobby.layer = 2;
		Scenes.Trigger(lobby).size = new Vector3(30, 3, 14);
		lobby.AddComponent<BureauToggle>().target = Prefabs.Blank("LobbyFront", bureau);
		Outside(lighting);
		return grotesques;
	}

	/// <summary>The street outside: the streetlamps, the barrier's lights, the truck, the bike, the cat, and the
	/// harbour's sailboat and tugboat.</summary>
	static void Outside(BureauLighting lighting)
	{
		var street = ScenesActTwo.Root("BureauStreet", new Vector3(0, 0, -20));
		var lamps = street.AddComponent<BureauStreetlamps>();
		lamps.lighting = lighting;
		lamps.lines = Prefabs.Blank("Lines", street).transform;
		lamps.lights = new BureauStreetlight[3];
		for (int i = 0; i < 3; i++)
		{
			var lamp = Prefabs.Blank("Streetlamp" + (i + 1), street);
			lamp.transform.localPosition = new Vector3(i * 8 - 8, 4, 0);
			lamps.lights[i] = new BureauStreetlight { light = lamp.transform, glow = Prefabs.Blank("Glow", lamp).transform, phase = 3 + i * 1.7f };
		}

		var barrier = ScenesActTwo.Root("BureauBarrier", new Vector3(10, 0, -16));
		var barrierLights = barrier.AddComponent<BureauBarrierLights>();
		barrierLights.light1 = Prefabs.Blank("Light1", barrier).transform;
		barrierLights.light2 = Prefabs.Blank("Light2", barrier).transform;
		barrierLights.light3 = Prefabs.Blank("Light3", barrier).transform;
		barrierLights.light4 = Prefabs.Blank("Light4", barrier).transform;
		barrierLights.lightGlow1 = Prefabs.Blank("Glow1", barrier).transform;
		barrierLights.lightGlow2 = Prefabs.Blank("Glow2", barrier).transform;
		barrierLights.lightGlow3 = Prefabs.Blank("Glow3", barrier).transform;
		barrierLights.lightGlow4 = Prefabs.Blank("Glow4", barrier).transform;
		barrierLights.alternateRate1 = 1f;
		barrierLights.alternateRate2 = 1.3f;
		barrierLights.audioLeftOne = Source(Scenes.Make("LeftOne", barrier), "barrier-bell", false);
		barrierLights.audioLeftTwo = Source(Scenes.Make("LeftTwo", barrier), "barrier-bell", false);
		barrierLights.audioRightOne = Source(Scenes.Make("RightOne", barrier), "barrier-bell", false);
		barrierLights.audioRightTwo = Source(Scenes.Make("RightTwo", barrier), "barrier-bell", false);

		var truck = ScenesActTwo.Root("BureauTruck", new Vector3(-6, 0, -14));
		var truckScript = truck.AddComponent<BureauTruck>();
		truckScript.body = Prefabs.Blank("Body", truck).transform;
		truckScript.hazards = Prefabs.Blank("Hazards", truck).transform;
		var bike = ScenesActTwo.Root("BureauBike", new Vector3(-10, 0, -14));
		bike.AddComponent<BureauBike>().body = Prefabs.Blank("Body", bike).transform;
		// Carrington waits outside for those who met him at the gas station; the cat and the sailboat
		// come after a first visit.
		var carrington = Prefabs.Blank("BureauCarrington", street);
		carrington.transform.localPosition = new Vector3(4, 0, 2);
		carrington.AddComponent<BureauCarrington>().condition = "one:met-carrington";
		Prefabs.Blank("BureauCat", street).AddComponent<BureauCat>();

		var harbour = ScenesActTwo.Root("BureauHarbour", new Vector3(0, 0, -40));
		var sailboat = Prefabs.Blank("BureauSailboat", harbour).AddComponent<BureauSailboat>();
		sailboat.timeScale = 0.5f;
		sailboat.magnitude = new Vector3(3, 0, 2);
		// The harbour's water, which fades with the tugboat's motor as the party checks out.
		Sound("Water", harbour, "harbour-water", "water", "outside");
		var tugboat = Scenes.Make("BureauTugboat", harbour).AddComponent<BureauTugboat>();
		tugboat.tugboat = Prefabs.Blank("Tugboat", tugboat.gameObject).transform;
		var wooly = Prefabs.Blank("Wooly", tugboat.tugboat.gameObject);
		Scenes.Anim(wooly, 20f, "BureauTugboatWoolyRear");
		tugboat.wooly = wooly.transform;
		tugboat.glow = Prefabs.Blank("Glow", tugboat.tugboat.gameObject).transform;
		var tugSounds = tugboat.tugboat.gameObject;
		Source(tugSounds, "foghorn", false);
		Source(tugSounds, "tugboat-motor");
		tugSounds.AddComponent<LocalSound>();
		var tugboatSounds = tugSounds.AddComponent<BureauTugboatSounds>();
		tugboatSounds.foghornClip = new AudioClip("foghorn", 4f);
		tugboatSounds.motorClip = new AudioClip("tugboat-motor", 10f);
	}
}
