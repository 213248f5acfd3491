// The distillery's parts beyond its staging (host/ScenesActThree.cs builds the level and calls these): the
// shuttle's sounds, radio, label and driving trigger, the zones the shuttle and the player pass through, the
// skeletons at work around the floor below, the campfire, the mill, the personnel storage and its hardhats,
// and the ending's actors and conversations.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class ScenesActThree
{
	/// <summary>A zone that the cursor's raycast passes: a trigger box on the ignored layer.</summary>
	static GameObject Zone(string name, GameObject parent, Vector3 center, Vector3 size)
	{
		var go = Scenes.Make(name, parent);
		go.layer = 2;
		go.transform.position = center;
		Scenes.Trigger(go).size = size;
		return go;
	}

	static void Relay(GameObject zone, DistilleryStaging staging, string suffix)
	{
		var relay = zone.AddComponent<TriggerMessageRelay>();
		relay.target = staging.gameObject;
		relay.suffix = suffix;
	}

	static AudioSource Sound(GameObject go, string clip, bool loop)
	{
		var source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, 2f);
		source.loop = loop;
		return source;
	}

	/// <summary>A skeleton's glitch (its trail and shadow), added before the skeleton wakes.</summary>
	static SkeletonGlitch Glitch(GameObject go)
	{
		var trails = go.AddComponent<MeshTrailManager>();
		trails.motionRange = new Vector2(0f, 1f);
		ScenesParts.SkeletonTrail(trails);
		Scenes.Make("Shadow", go).AddComponent<Projector>().material = new Material("shadow");
		return go.AddComponent<SkeletonGlitch>();
	}

	/// <summary>A skeleton that walks (a character with the skeleton's clips), not yet awake.</summary>
	static CharacterManager Walker(string name, GameObject parent, Vector3 position, params string[] states)
	{
		var manager = ScenesActOne.Character(name, "Skeleton", position.x, position.y, position.z, states);
		manager.transform.parent = parent.transform;
		Prefabs.Blank("SkeletonSolid", manager.gameObject);
		return manager;
	}

	/// <summary>Shannon's footsteps on the church's tiles and the graveyard's gravel (added before she wakes).</summary>
	static void Footsteps(GameObject shannon)
	{
		var steps = shannon.AddComponent<CharacterFootsteps>();
		steps.footstepCollections = new List<CharacterFootstepCollection>();
		foreach (string ground in new[] { "tile", "gravel" })
			steps.footstepCollections.Add(new CharacterFootstepCollection { name = ground, sounds = new[] { new AudioClip("shannon-" + ground, 0.3f) } });
	}

	/// <summary>The shuttle's engine and suspension sounds, its radio, its label on the screen (shown by the
	/// areas it drives through), the trigger the cursor drags it by, the zone of its home by the altar and
	/// the passage to the dock, which only the shuttle takes before the tour is over.</summary>
	static void ShuttleParts(GameObject root, GameObject shuttleGo, Actor parked)
	{
		AudioEventManager.main.clips.Add(new AudioClip("somebody-loves-me", 60f));
		var engine = Scenes.Make("EngineSound", shuttleGo);
		Sound(engine, "shuttle-engine", true).Play();
		var engineSound = engine.AddComponent<DistilleryShuttleEngineSound>();
		engineSound.baseVolume = 1f; engineSound.minVolume = 0.2f; engineSound.maxVolume = 1f;
		engineSound.minPitchFactor = 0.8f; engineSound.maxPitchFactor = 1.5f;
		var suspension = Scenes.Make("SuspensionSound", shuttleGo);
		Sound(suspension, "shuttle-suspension", true).Play();
		suspension.AddComponent<DistilleryShuttleSuspensionSound>().baseVolume = 0.5f;
		Scenes.Make("Radio", shuttleGo).AddComponent<DistilleryShuttleRadio>();
		var trigger = Scenes.Make("ShuttleTrigger", shuttleGo);
		trigger.transform.localPosition = Vector3.zero;
		Scenes.Trigger(trigger).size = new Vector3(2f, 2f, 3f);
		trigger.AddComponent<DistilleryShuttleTrigger>();

		var labelGo = Scenes.Make("ShuttleLabel", root);
		labelGo.transform.position = new Vector3(0.5f, 0.9f, 0f);
		var label = labelGo.AddComponent<DistilleryLabel>();
		label.labelText = Scenes.Make("LabelText", labelGo).AddComponent<GUIText>();
		label.labelBox = Part("LabelBox", labelGo);
		Zone("ChapelArea", root, new Vector3(8f, 0f, 5f), new Vector3(8f, 4f, 8f)).AddComponent<DistilleryLabelArea>().label = "Chapel";
		var dock = Zone("ShippingArea", root, new Vector3(2f, 0f, 14f), new Vector3(10f, 4f, 10f));
		dock.AddComponent<DistilleryLabelArea>().label = "Shipping";
		dock.GetComponent<DistilleryLabelArea>().increaseDarkness = true;
		// The passage between the chapel and the dock, where only the shuttle goes (no stop in it).
		Zone("Passage", root, new Vector3(5f, 0f, 9.5f), new Vector3(3f, 4f, 2f)).AddComponent<DistilleryShuttleArea>();
		Zone("TruckHint", root, new Vector3(-4f, 0f, 17f), new Vector3(6f, 4f, 6f)).AddComponent<DistilleryShuttleHint>();

		var home = Zone("ShuttleHome", root, shuttleGo.transform.position, new Vector3(6f, 4f, 6f)).AddComponent<DistilleryReturnShuttleTriggerZone>();
		home.homePosition = Spot("HomePosition", home.gameObject, shuttleGo.transform.position);
		home.homeObstacle = Scenes.Make("HomeObstacle", home.gameObject).transform;
		home.homeObstacle.gameObject.AddComponent<NavMeshObstacle>();
		home.returnActor = parked;
		// Driving the shuttle back to this stop parks it at home.
		parked.GetComponent<DistilleryWaypointAction>().releaseEvent = "park-shuttle";
	}

	/// <summary>The church above: its interior, where the outside footsteps fade, the camera hint and the gravel
	/// of the graveyard outside (Shannon's footsteps and Conway's), and the leaves that face the camera. The
	/// interior and the gravel pass their trigger messages on to the staging as the church's and the outside's.</summary>
	static void SurfaceParts(GameObject root, float surface, CharacterManager shannon, DistilleryCameraRig cameraRig, DistilleryStaging staging)
	{
		var church = Zone("ChurchInterior", root, new Vector3(0f, surface + 1f, 0f), new Vector3(14f, 4f, 14f));
		church.AddComponent<DistilleryChurchInteriorAudioTrigger>();
		Relay(church, staging, "Church");
		var hint = Zone("OutsideHint", root, new Vector3(12f, surface + 1f, 12f), new Vector3(12f, 4f, 12f)).AddComponent<DistilleryCameraHint>();
		hint.usePivot = true; hint.pivotOffset = 20f; hint.useHeight = true; hint.heightOffset = 2f;
		cameraRig.outsideHint = hint;
		var steps = Zone("Gravel", root, new Vector3(13f, surface + 1f, 12f), new Vector3(12f, 4f, 12f)).AddComponent<DistilleryFootstepSwitchArea>();
		steps.shannonFootsteps = shannon.GetComponent<CharacterFootsteps>();
		Relay(steps.gameObject, staging, "Outside");
		foreach (var at in new[] { new Vector3(14f, surface + 2f, 14f), new Vector3(10f, surface + 2f, 16f) })
			Part("Leaves", root).gameObject.AddComponent<DistilleryLeaves>().transform.position = at;
	}

	/// <summary>The floor below: the pew's hum, the cave's reverb, the altar's visitors, the paper boat on the
	/// water, the television in view of the altar, the mill, the campfire and the skeletons at work.</summary>
	static void UndergroundParts(GameObject root, DistilleryPew pew, CharacterManager doolittle, CharacterManager shannon, CharacterManager conway, DistilleryCameraRig cameraRig)
	{
		Sound(pew.pew.gameObject, "pew-engine", true);
		var pewSound = pew.pew.gameObject.AddComponent<DistilleryPewSound>();
		pewSound.startup = new AudioClip("pew-startup", 1f);
		pewSound.shutdown = new AudioClip("pew-shutdown", 1f);
		var reverb = Scenes.Make("CaveReverb", root);
		reverb.transform.position = Underground;
		reverb.AddComponent<AudioReverbZone>();
		reverb.AddComponent<DistilleryReverbZone>();

		var visitors = Zone("Visitors", root, new Vector3(0f, 1f, 6f), new Vector3(8f, 4f, 8f)).AddComponent<DistilleryVisitors>();
		visitors.conway = conway; visitors.shannon = shannon; visitors.doolittle = doolittle;
		var boat = Scenes.Make("PaperBoat", root).AddComponent<DistilleryPaperBoat>();
		boat.transform.position = new Vector3(-10f, 0f, 8f);
		boat.boat = Part("Boat", boat.gameObject);
		var boatZone = Zone("PaperBoatZone", root, new Vector3(0f, 1f, 8f), new Vector3(8f, 4f, 8f)).AddComponent<DistilleryPaperBoatZone>();
		boatZone.doolittle = doolittle; boatZone.boat = boat; boatZone.speed = 0.5f;
		var tvRoom = Scenes.Make("ControlRoom", root);
		Part("Tv", tvRoom).gameObject.AddComponent<DistilleryTvFlicker>().transform.position = new Vector3(-3f, 1f, 9f);
		Zone("ControlRoomProximity", root, new Vector3(0f, 1f, 8f), new Vector3(12f, 4f, 12f)).AddComponent<DistilleryProximity>().hierarchy = tvRoom;

		var mill = Scenes.Make("GristMill", root).AddComponent<DistilleryGristMill>();
		mill.transform.position = new Vector3(-14f, 0f, 10f);
		mill.wheel = Part("Wheel", mill.gameObject);
		mill.wheelSpinSpeed = 20f; mill.wheelWobbleSpeed = 1f; mill.wheelWobbleMagnitude = 2f;
		cameraRig.gristMillFocusTransform = mill.transform;
		// The still's neck and condenser and the power transformers, which Doolittle's welcome points out.
		cameraRig.stillNeckFocusTransform = Spot("StillNeck", root, new Vector3(10f, 6f, 18f));
		cameraRig.stillCondenserFocusTransform = Spot("StillCondenser", root, new Vector3(13f, 3f, 18f));
		cameraRig.powerTransformersFocusTransform = Spot("PowerTransformers", root, new Vector3(-8f, 2f, 30f));
		// The mill's catwalk is walkable only while the player stands at its stairs or on it (the zone reaches up to it).
		var stairs = Zone("MillStairs", root, mill.transform.position, new Vector3(6f, 10f, 6f)).AddComponent<DistilleryShuttleMarkerToggle>();
		stairs.enabledTriggers = new[] { Floor("MillCatwalk", root, mill.transform.position + Vector3.up * 3f, 4f, 4f) };
		stairs.disabledTriggers = new MarkerTrigger[0];

		var campfire = Scenes.Make("Campfire", root).AddComponent<DistilleryCampfire>();
		campfire.transform.position = new Vector3(-12f, 0f, 24f);
		campfire.doolittle = doolittle;
		campfire.campfireLight = Lamp("CampfireLight", campfire.gameObject, 1f);
		campfire.campfireLightCharacters = Lamp("CampfireLightCharacters", campfire.gameObject, 1f);
		foreach (string part in new[] { "backlight", "glow", "flames", "embers", "firewood" })
			typeof(DistilleryCampfire).GetField(part).SetValue(campfire, Part(part, campfire.gameObject));
		campfire.glow.gameObject.AddComponent<DistilleryGlow>();
		for (int i = 0; i < 2; i++)
		{
			var sitter = Scenes.Make("SittingSkeleton" + i, root);
			sitter.transform.position = campfire.transform.position + new Vector3(i * 3f - 1.5f, 0f, 1.5f);
			Scenes.Anim(sitter, 2f, "SkeletonSit1", "SkeletonSit2", "SkeletonSit3");
			sitter.AddComponent<DistillerySkeletonSitting>();
			sitter.SetActive(true);
		}

		var carpenter = Scenes.Make("SkeletonCarpenter", root);
		carpenter.transform.position = new Vector3(14f, 0f, 25f);
		Scenes.Anim(carpenter, 2f, "SkeletonHammerIdle");
		Scenes.Anim(carpenter, DistillerySkeletonCarpenter.hammerDuration, "SkeletonHammerStrike");
		carpenter.GetComponent<Animation>()["SkeletonHammerStrike"].clip.AddEvent(new AnimationEvent { functionName = "OnHammerStrike", time = 0.8f });
		carpenter.AddComponent<AudioSource>();
		carpenter.AddComponent<DistillerySkeletonCarpenter>().strikeSounds = new[] { new AudioClip("hammer-1", 0.3f), new AudioClip("hammer-2", 0.3f) };
		carpenter.SetActive(true);

		// The loader carries boxes from the pallets to the truck at the dock, where its hazards flash.
		var loadingTruck = Scenes.Make("LoadingTruck", root).AddComponent<DistilleryTruck>();
		loadingTruck.transform.position = new Vector3(-22f, 0f, 32f);
		foreach (string part in new[] { "body", "hazards", "hazardsGlow1", "hazardsGlow2", "hazardsBulbs" })
			typeof(DistilleryTruck).GetField(part).SetValue(loadingTruck, Part(part, loadingTruck.gameObject));
		var loader = Walker("SkeletonLoader", root, new Vector3(-20f, 0f, 22f), "SkeletonWalkWithBox");
		Glitch(loader.gameObject);
		var loading = loader.gameObject.AddComponent<DistillerySkeletonLoader>();
		loading.startPosition = Spot("Pallets", root, new Vector3(-20f, 0f, 22f));
		loading.endPosition = Spot("LoadingDock", root, new Vector3(-20f, 0f, 30f));
		loading.box = Part("Box", loader.gameObject);
		loader.gameObject.SetActive(true);

		var wanderer = Walker("SkeletonWanderer", root, new Vector3(12f, 0f, 30f));
		var walks = wanderer.gameObject.AddComponent<DistillerySkeletonWanderer>();
		walks.spots = new[] { new Vector3(12f, 0f, 30f), new Vector3(20f, 0f, 34f), new Vector3(18f, 0f, 24f) }
			.Select((p, i) => new DistillerySkeletonSpot { location = Spot("WandererSpot" + i, root, p), waitRange = new Vector2(2f, 5f) }).ToArray();
		Sound(wanderer.gameObject, "skeleton-footsteps", true).Play();
		wanderer.gameObject.AddComponent<AudioLowPassFilter>();
		wanderer.gameObject.AddComponent<SkeletonFootstepsRealtimeAudio>();
		wanderer.gameObject.SetActive(true);
	}

	/// <summary>Doolittle's tape recorder on his shoulder, which rides the shuttle with him and glows as his
	/// magnetism falls; its cord drawn from the recorder to the shoulder.</summary>
	static void TapeRecorder(CharacterManager doolittle)
	{
		var shoulder = Spot("Shoulder", doolittle.transform.Find("SkeletonArmature/root").gameObject, doolittle.transform.position + new Vector3(0.3f, 1.4f, 0f));
		var go = Scenes.Make("TapeRecorder", doolittle.gameObject);
		go.transform.localPosition = new Vector3(0.4f, 1f, 0f);
		go.AddComponent<Rigidbody>().isKinematic = true;
		var recorder = go.AddComponent<DistilleryTapeRecorder>();
		recorder.body = doolittle.transform;
		recorder.shoulder = shoulder;
		recorder.constraint = Scenes.Make("Constraint", go).transform;
		recorder.art = Scenes.Make("Art", go).transform;
		recorder.geomBody = Part("GeomBody", recorder.art.gameObject);
		recorder.geomLines = Part("GeomLines", recorder.art.gameObject);
		recorder.glitch = doolittle.GetComponent<SkeletonGlitch>();
		var cord = Part("Cord", go);
		cord.gameObject.AddComponent<DistilleryTapeRecorderLines>().shoulder = shoulder;
	}

	/// <summary>The personnel storage by the blocking's storage spots: the trigger at its door that starts the
	/// hardhat conversation (or, after the tour, the one that returns them), the area inside that puts the
	/// hats on as Doolittle leaves it (and off on the return), and the hats on Conway's and Shannon's heads. Each
	/// talk's end takes the party in (enter-personnel-storage). It stands east of the shuttle's home, where the way
	/// from either end of the tour (the Parked and the Shipping stop) passes clear of the altar's ending zone.</summary>
	static void PersonnelStorage(GameObject root, CharacterManager doolittle, params CharacterManager[] wearers)
	{
		var door = Zone("PersonnelStorageDoor", root, new Vector3(12f, 1f, 12f), new Vector3(6f, 4f, 6f)).AddComponent<DistilleryPersonnelStorageTrigger>();
		door.conversation = new TextAsset(HardhatsConversation) { name = "Hardhats" };
		door.returnConversation = new TextAsset(ReturnHardhatsConversation) { name = "ReturnHardhats" };
		door.doolittle = doolittle.transform;
		Zone("PersonnelStorage", root, new Vector3(19f, 1f, 12f), new Vector3(8f, 4f, 8f)).AddComponent<DistilleryHardhatArea>();
		foreach (var wearer in wearers)
		{
			var hat = Part("Hardhat", wearer.gameObject);
			hat.localPosition = Vector3.up * 1.8f;
			hat.gameObject.AddComponent<DistilleryHardhat>();
		}
	}

	public const string HardhatsConversation = "<conversation endingEvent=\"enter-personnel-storage\"><scene name=\"intro\" nextScene=\"end\">" +
		"<setGameVar name=\"distillery-saw-storage\" value=\"true\"/><line speaker=\"Doolittle\">Hardhats, please. Regulations.</line></scene></conversation>";
	public const string ReturnHardhatsConversation = "<conversation endingEvent=\"enter-personnel-storage\"><scene name=\"intro\" nextScene=\"end\">" +
		"<setGameVar name=\"distillery-returned-hardhats\" value=\"true\"/><triggerEvent name=\"stand-outside-personnel-storage\"/><line speaker=\"Doolittle\">Hats back on the rack.</line></scene></conversation>";
	public const string EndTourConversation = "<conversation endingEvent=\"end-tour-end-conversation\"><scene name=\"intro\" nextScene=\"end\">" +
		"<setGameVar name=\"distillery-tour-completed\" value=\"true\"/><triggerEvent name=\"end-of-tour-conversation\"/><triggerEvent name=\"total-darkness\"/>" +
		"<line speaker=\"Doolittle\">That's the tour. There's a drink for you on the altar.</line></scene></conversation>";
	public const string AltarConversation = "<conversation endingEvent=\"ready-to-drink\"><scene name=\"intro\" nextScene=\"end\"><triggerEvent name=\"ending-blocking\"/>" +
		"<line speaker=\"Doolittle\">One last glass, from the first barrel.</line></scene></conversation>";
	public const string AfterDrinkConversation = "<conversation endingEvent=\"end-scene\"><scene name=\"intro\" nextScene=\"end\"><triggerEvent name=\"unhaunt-mouse\"/>" +
		"<line speaker=\"Conway\">That's the stuff.</line></scene></conversation>";

	/// <summary>The ending's actors: the altar, shown once the ending begins (its look starts the blocking and
	/// readies the drink), the drink the cursor is led to (Conway's shot), and Doolittle's end of the tour,
	/// which the shuttle's return to its home sets off.</summary>
	static void EndingActors(DistilleryEnding ending, Transform altar)
	{
		var endingGo = ending.gameObject;
		// The ending begins as the player comes back to the altar after the end of the tour.
		var enter = endingGo.AddComponent<BoxCollider>();
		enter.isTrigger = true;
		enter.center = altar.position - Vector3.forward * 2f + Vector3.up;
		enter.size = new Vector3(6f, 3f, 6f);
		endingGo.layer = 2;

		var look = Talker("Altar", endingGo, altar.position, "Altar", "Look", AltarConversation);
		look.gameObject.GetComponent<BoxCollider>().size = new Vector3(8f, 3f, 8f);
		look.oneTimeOnly = true;
		// The altar's menus are drawn nearer the camera than the marker dropped before it.
		look.GetComponent<Actor>().modalDepthBias = -3f;
		ending.endingTrigger = look.gameObject;

		var drinkGo = Zone("Drink", endingGo, altar.position, new Vector3(8f, 3f, 8f));
		ending.drinkActor = Scenes.Actor(drinkGo, "Drink");
		ending.drinkActor.modalDepthBias = -3f;
		var drink = Do<EventAction>("Drink", drinkGo);
		drink.eventName = "conway-shot";
		drink.icon = EngineHost.Prefab(() => {
			var icon = Scenes.Make("DrinkIcon");
			icon.AddComponent<MeshRenderer>().material = new Material("blank");
			icon.AddComponent<IconGrabLines>();
			icon.SetActive(true);
			return icon;
		});
		ending.afterDrinkConversation = new TextAsset(AfterDrinkConversation) { name = "AfterDrink" };

		var endTourGo = Scenes.Make("EndTour", endingGo);
		ending.endTourActor = Scenes.Actor(endTourGo, "Doolittle");
		var talk = Do<DialogAction>("Talk", endTourGo);
		talk.conversation = new TextAsset(EndTourConversation) { name = "EndTour" };
		talk.condition = "!distillery-tour-completed";
	}
}
