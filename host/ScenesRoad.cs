// What the Road levels hold beyond the managers (Scenes.cs): the road map of each act (truck, marker, map
// trigger, locations, labels, radio, tree event), the underworld maps and their exits, the bird's flight
// map, and the barricade, built as the scene would hold them.
using System.Collections.Generic;
using UnityEngine;

public static class ScenesRoad
{
	/// <summary>Each act's road map places: the overworld-location name and the level its action travels to
	/// (null: a place the truck can stand at, with no action).</summary>
	public static readonly Dictionary<string, string[][]> Places = new Dictionary<string, string[][]>
	{
		{ "Overworld", new[] { new[] { "GasStation", "GasStation" }, new[] { "MarquezFarm", "MarquezFarm" }, new[] { "ElkhornValley", "ElkhornValleyIntro" },
			new[] { "Airplane", "HighwayAirplane" }, new[] { "Wreck", "HardTimesWreck" } } },
		{ "OverworldActTwo", new[] { new[] { "Bureau", "Bureau" }, new[] { "Storage", "Storage" }, new[] { "Museum", "MuseumParking" }, new[] { "Forest", "Forest" },
			new[] { "Meteor", "MeteorSighting" }, new[] { "Crater", "MeteorCrater" } } },
		{ "OverworldActThree", new[] { new[] { "LysettesKitchen", "LysettesKitchen" }, new[] { "Tavern", "Bar" }, new[] { "Distillery", "Distillery" },
			new[] { "Bureau", "BureauActThree" }, new[] { "GasStation", "GasStationActThree" }, new[] { "Storage", "StorageActThree" }, new[] { "Theater", "DriveinTheater" } } },
		{ "Underworld", new[] { new[] { "Bureau", "Bureau" }, new[] { "Storage", "Storage" }, new[] { "Museum", "MuseumParking" },
			new[] { "PhilMortonsVan", "PhilMortonsVan" } } },
		{ "UnderworldActThree", new[] { new[] { "Bureau", "BureauActThree" }, new[] { "Storage", "StorageActThree" }, new[] { "GasStation", "GasStationActThree" } } },
	};

	/// <summary>The places on a road map that the truck stops at for a conversation, whose events play the place's
	/// sounds (OverworldBaitShopSounds, OverworldChurchSounds, OverworldGuitarPlayerSounds, OverworldMuseumSounds):
	/// the place, its action, then the events that start it, the speaker and line, the events that end it, or else
	/// the whole conversation. Act II's stops fade the radio out while the place is heard (OverworldRadioTuner).</summary>
	public static readonly Dictionary<string, string[][]> Stops = new Dictionary<string, string[][]>
	{
		{ "Overworld", new[] {
			new[] { "BaitShop", "Go in", BaitShopConversation },
			new[] { "Church", "Listen", ChurchConversation } } },
		{ "OverworldActTwo", new[] {
			new[] { "GuitarPlayer", "Listen", "play-guitar-sound,fade-out-radio", "Conway", "(A man plays guitar by the road.)", "fade-out-guitar-sound" },
			new[] { "MuseumGrounds", "Listen", "play-museum-sound,fade-out-radio", "Shannon", "(The museum hums behind its fence.)", "fade-out-museum-sound" } } },
	};

	/// <summary>Inside the bait shop: the cashier, asked about the game, turns the radio on; Conway goes up to the
	/// tanks, whose bubbling takes him back to a flashback (the birds fade in) and out of it again.</summary>
	public const string BaitShopConversation = "<conversation endingEvent=\"bait-shop-outside,bait-shop-end\"><scene name=\"intro\">"
		+ "<triggerEvent name=\"bait-shop-start\"/><triggerEvent name=\"bait-shop-inside\"/><line speaker=\"Cashier\" pause=\"false\">Morning.</line>"
		+ "<option goto=\"radio\" condition=\"!asked-bait-shop-cashier-about-basketball\" variableChange=\"asked-bait-shop-cashier-about-basketball=true\">Who's playing tonight?</option>"
		+ "<option goto=\"tanks\">(Look at the tanks.)</option></scene>"
		+ "<scene name=\"radio\" nextScene=\"tanks\"><line speaker=\"Cashier\" event=\"bait-shop-radio-on\">(She turns the radio up: the game is on.)</line></scene>"
		+ "<scene name=\"tanks\" nextScene=\"end\"><line speaker=\"Conway\" event=\"bait-shop-approach-tanks\">(Bait tanks bubble along the wall.)</line>"
		+ "<line event=\"bait-shop-flashback\">(Birds over still water, a long time ago.)</line>"
		+ "<line event=\"bait-shop-flashback-end\" pause=\"false\">(The tanks bubble on.)</line></scene></conversation>";

	/// <summary>By the church: the chorus, a tape of it, the chorus again, then the chorus breaks off and the tape
	/// winds down.</summary>
	public const string ChurchConversation = "<conversation endingEvent=\"end-church-scene\"><scene name=\"intro\" nextScene=\"end\">"
		+ "<triggerEvent name=\"play-church-sound\"/><triggerEvent name=\"church-crossfade-to-tape\"/><line speaker=\"Conway\">(A chorus, then a tape of it.)</line>"
		+ "<line speaker=\"Conway\" event=\"church-crossfade-to-chorus\">(The chorus again.)</line>"
		+ "<line speaker=\"Conway\" event=\"church-stop-tape\" pause=\"false\">(The chorus breaks off; the tape winds down.)</line></scene></conversation>";

	public const string BreakdownConversation = "<conversation endingEvent=\"end-breakdown-conversation\"><scene name=\"intro\" nextScene=\"end\">"
		+ "<setGameVar name=\"breakdown-happened\" value=\"true\"/><line speaker=\"Conway\">That sound isn't good.</line></scene></conversation>";
	public const string ZeroStationConversation = "<conversation endingEvent=\"end-magic-station-conversation\"><scene name=\"intro\" nextScene=\"end\">"
		+ "<setGameVar name=\"overworld-heard-zero-station\" value=\"true\"/><line speaker=\"Radio\">...keep driving...</line></scene></conversation>";
	public const string WrongStationConversation = "<conversation endingEvent=\"end-station-hint-conversation\"><scene name=\"intro\" nextScene=\"end\">"
		+ "<line speaker=\"Conway\">This isn't the station Harry meant.</line></scene></conversation>";

	public static void Register()
	{
		foreach (string level in new[] { "Overworld", "OverworldActTwo", "OverworldActThree" })
		{
			string name = level;
			Scenes.LevelContents[name] = () => Overworld(name);
		}
		foreach (string level in new[] { "Underworld", "UnderworldActThree" })
		{
			string name = level;
			Scenes.LevelContents[name] = () => Underworld(name);
		}
		Scenes.LevelContents["JulianOverworld"] = () => JulianOverworld();
		Scenes.LevelContents["Barricade"] = () => Barricade();
	}

	static GameObject Solid(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger = false)
	{
		var go = Scenes.Make(name, parent);
		go.transform.position = position;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>The road map's ground: a flat mesh with a collider, the nav mesh the clicks land on.</summary>
	static GameObject Ground(GameObject parent)
	{
		var ground = Solid("Ground", parent, Vector3.zero, new Vector3(60, 0.02f, 60));
		var mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-30, 0, -30), new Vector3(30, 0, -30), new Vector3(30, 0, 30), new Vector3(-30, 0, 30) };
		mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
		mesh.RecalculateBounds();
		ground.AddComponent<MeshFilter>().mesh = mesh;
		ground.AddComponent<MeshRenderer>().material = new Material("ground");
		return ground;
	}

	/// <summary>The truck the player drives: the Player-tagged nav mesh agent, out of the cursor's way.</summary>
	public static OverworldTruck Truck(GameObject parent)
	{
		var truck = Solid("Truck", parent, Vector3.zero, new Vector3(1, 1, 1));
		truck.tag = "Player";
		truck.layer = 2;
		truck.AddComponent<NavMeshAgent>();
		return truck.AddComponent<OverworldTruck>();
	}

	/// <summary>The click-to-move marker: stake and ring art, its two clips, and the follower it leads.</summary>
	public static Marker Marker(GameObject parent, NavMeshAgent follower)
	{
		var go = Solid("Marker", parent, Vector3.zero, new Vector3(0.5f, 1, 0.5f), true);
		go.tag = "Marker";
		go.layer = 2;
		Scenes.Anim(go, 1f, "Marker", "MarkerHit");
		go.AddComponent<AudioSource>();
		Prefabs.Blank("StakeHalo", go);
		Prefabs.Blank("Ring", go);
		var marker = go.AddComponent<Marker>();
		marker.follower = follower;
		return marker;
	}

	/// <summary>A title box: a GUIText and the box sized behind it.</summary>
	static GUIText LabelText(GameObject go, out Transform box)
	{
		var text = Scenes.Make("LabelText", go).AddComponent<GUIText>();
		text.transform.position = new Vector3(0.5f, 0.9f, 0);
		box = Prefabs.Blank("LabelBox", go).transform;
		return text;
	}

	/// <summary>The radio: dead-air sources on the tuner, its stations as children, and the tuning buttons.</summary>
	public static OverworldRadioTuner Radio(GameObject parent, bool magic)
	{
		var radio = Scenes.Make("Radio", parent);
		radio.AddComponent<AudioSource>().volume = 0.5f;
		radio.AddComponent<AudioSource>().volume = 0.5f;
		var tuner = radio.AddComponent<OverworldRadioTuner>();
		tuner.doMagicRadioStationStuff = magic;
		tuner.zeroStationConversation = new TextAsset(ZeroStationConversation);
		tuner.wrongStationConversation = new TextAsset(WrongStationConversation);
		Station(radio, "KRZ", 640, 30, false, "");
		Station(radio, "Gospel", 1270, 30, false, "");
		if (magic) Station(radio, "Zero", 1000, 30, true, "lower-depths-harry-gave-zero-directions");

		var controls = Scenes.Make("RadioControls", parent).AddComponent<OverworldRadioControls>();
		// The buttons' click boxes are 25 times their scale in viewport units, so their scale stays small.
		controls.pixelHeight = 0.75f; controls.verticalPixelOffset = 60; controls.numberPixelOffset = 120;
		controls.buttonPixelOffset = 100; controls.boxPixelWidth = 300; controls.boxPixelHeight = 50;
		controls.transform.position = new Vector3(0.5f, 0, 0);
		controls.number = Scenes.Make("Frequency", controls.gameObject).AddComponent<GUIText>();
		// The frequency's digits waver like the signal.
		controls.number.gameObject.AddComponent<GUITextSignal>();
		controls.box = Prefabs.Blank("Box", controls.gameObject).transform;
		controls.increaseButton = TuneButton<OverworldRadioIncreaseLines>(controls.gameObject, "TuneUp", false, 1);
		controls.decreaseButton = TuneButton<OverworldRadioDecreaseLines>(controls.gameObject, "TuneDown", false, -1);
		controls.seekIncreaseButton = TuneButton<OverworldRadioSeekIncreaseLines>(controls.gameObject, "SeekUp", true, 1);
		controls.seekDecreaseButton = TuneButton<OverworldRadioSeekDecreaseLines>(controls.gameObject, "SeekDown", true, -1);
		// The radio's switch beside the tuner: off mutes the stations and hides the tuner.
		ScreenButton<OverworldRadioMuteButton>("RadioMute", parent, new Vector3(0.9f, 0.06f, 0));
		return tuner;
	}

	/// <summary>An icon in a corner of the screen that takes clicks (a screen-space GUITrigger around it).</summary>
	static T ScreenButton<T>(string name, GameObject parent, Vector3 at) where T : Component
	{
		var go = Prefabs.Blank(name, parent);
		go.transform.position = at;
		go.transform.localScale = Vector3.one * 0.03f;
		var trigger = go.AddComponent<GUITrigger>();
		trigger.screenSpace = true;
		trigger.offset = new Vector2(0, 0);
		trigger.extents = new Vector2(0.03f, 0.03f);
		return go.AddComponent<T>();
	}

	static void Station(GameObject radio, string name, float frequency, float bandwidth, bool magic, string condition)
	{
		var go = Scenes.Make(name, radio);
		go.AddComponent<AudioSource>().volume = 1f;
		var station = go.AddComponent<OverworldRadioStation>();
		station.frequency = frequency;
		station.bandwidth = bandwidth;
		station.magic = magic;
		station.condition = condition;
	}

	static Transform TuneButton<T>(GameObject parent, string name, bool seek, int direction) where T : GUILine
	{
		var go = Prefabs.Blank(name, parent);
		// The button's sign: plus and minus step, the chevrons seek.
		go.AddComponent<T>().screenSpace = true;
		var trigger = go.AddComponent<GUITrigger>();
		trigger.screenSpace = true;
		var button = go.AddComponent<OverworldRadioTuneButton>();
		button.seek = seek;
		button.direction = direction;
		return go.transform;
	}

	/// <summary>What every road map holds: ground with the map trigger, truck, marker, the camera that follows
	/// the truck, the road-name label and one road, and the act's places as actors.</summary>
	public static GameObject RoadMap(string level, out OverworldTruck truck)
	{
		var root = Scenes.Make("_Roadmap");
		root.AddComponent<OverworldRoadmap>();
		var ground = Ground(root);
		truck = Truck(root);
		var agent = truck.GetComponent<NavMeshAgent>();
		Marker(root, agent);
		var trigger = ground.AddComponent<OverworldTrigger>();
		trigger.navMeshObject = ground;
		trigger.agent = agent;

		var road = Scenes.Make("Collider_Main_St", root);
		road.layer = 2;
		var roadMesh = new Mesh();
		roadMesh.vertices = new[] { new Vector3(-30, 0, -1), new Vector3(30, 0, -1), new Vector3(30, 0, 1), new Vector3(-30, 0, 1) };
		roadMesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
		roadMesh.RecalculateBounds();
		road.AddComponent<MeshFilter>().sharedMesh = roadMesh;
		road.AddComponent<MeshRenderer>().material = new Material("road");
		// The road's area, which the truck is in while it drives on the road.
		Scenes.Trigger(road).size = new Vector3(60, 2, 2);
		road.AddComponent<OverworldRoadTitleTrigger>();

		// The road's name in the map's corner (the roads push their names onto it as the truck drives on them).
		var label = Scenes.Make("RoadLabel", root).AddComponent<OverworldLabel>();
		label.labelText = LabelText(label.gameObject, out label.labelBox);
		label.labelText.transform.position = new Vector3(0.85f, 0.95f, 0);
		var title = label.gameObject.AddComponent<OverworldRoadmapTitleDisplay>();
		title.textRenderer = Prefabs.Text(Scenes.Make("TitleText", label.gameObject));
		title.textRenderer.transform.position = new Vector3(0.85f, 0.95f, 0);
		title.backdrop = Prefabs.Blank("TitleBackdrop", label.gameObject).transform;
		// The notes, opened from the map by their icon.
		ScreenButton<OverworldNotesIcon>("NotesIcon", root, new Vector3(0.06f, 0.06f, 0)).gameObject.AddComponent<IconNotesLines>().screenSpace = true;

		var cam = GameObject.FindWithTag("MainCamera");
		cam.transform.position = new Vector3(0, 20, 0);
		cam.transform.eulerAngles = new Vector3(90, 0, 0);
		var follow = cam.AddComponent<OverworldRoadmapCameraControl>();
		follow.target = truck.transform;
		follow.agent = agent;

		string[][] places = Places[level];
		for (int i = 0; i < places.Length; i++)
		{
			var place = Solid(places[i][0], root, new Vector3(-18 + i * 6, 0, 4), new Vector3(2, 2, 2), true);
			place.layer = 2;
		}
		return root;
	}

	static Actor PlaceActor(GameObject place, string text)
	{
		var actor = Scenes.Actor(place, text);
		// The menu lies on the map, so it is drawn nearer the camera than the ground it stands on.
		actor.modalDepthBias = -2f;
		return actor;
	}

	public static void Overworld(string level)
	{
		OverworldTruck truck;
		var root = RoadMap(level, out truck);
		var list = Scenes.Make("_Locations", root).AddComponent<OverworldLocationList>();
		list.truck = truck.transform;
		list.locations = new List<OverworldLocation>();
		foreach (string[] place in Places[level])
		{
			var go = root.transform.Find(place[0]).gameObject;
			list.locations.Add(new OverworldLocation { name = place[0], transform = go.transform });
			if (place[1] == null) continue;
			PlaceActor(go, place[0]);
			var action = go.AddComponent<OverworldLoadSceneAction>();
			action.action = "Travel";
			action.movePlayer = false;
			action.destinationSceneName = place[1];
			// A road stop has no title card and is no numbered scene.
			action.showTitles = action.incrementSceneNumber = GameStateManager.main.sceneNameMap.ContainsKey(place[1]);
		}
		RoadSounds(root);
		string[][] stops;
		if (Stops.TryGetValue(level, out stops))
			for (int i = 0; i < stops.Length; i++)
			{
				string[] stop = stops[i];
				// Across the road from the first places.
				var go = Solid(stop[0], root, new Vector3(-15 + i * 6, 0, -4), new Vector3(2, 2, 2), true);
				go.layer = 2;
				PlaceActor(go, stop[0]);
				var talk = go.AddComponent<DialogAction>();
				talk.action = stop[1];
				talk.movePlayer = false;
				talk.positionDialogInScreenSpace = true;
				talk.conversation = new TextAsset(stop.Length == 3 ? stop[2] : "<conversation endingEvent=\"" + stop[5] + "\"><scene name=\"intro\" nextScene=\"end\"><triggerEvent name=\""
					+ stop[2].Replace(",", "\"/><triggerEvent name=\"") + "\"/><line speaker=\"" + stop[3] + "\">" + stop[4] + "</line></scene></conversation>");
			}
		if (level == "OverworldActTwo") Julian(root, truck);
		if (level != "Overworld") Radio(root, level == "OverworldActThree");
		if (level == "OverworldActThree")
		{
			var bike = Solid("Bike", root, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
			bike.layer = 2;
			bike.AddComponent<NavMeshAgent>();
			var follower = bike.AddComponent<OverworldBikeFollower>();
			follower.followAgent = truck.GetComponent<NavMeshAgent>();
			follower.minFollowRange = 1.5f; follower.maxFollowRange = 3f; follower.stoppingDistance = 0.5f;
			follower.condition = "breakdown-happened";
			follower.barLocation = root.transform.Find("Tavern");
			bike.AddComponent<OverworldBikeMovement>();
			list.bike = bike.transform;
			var tree = Scenes.Make("_TreeEvent", root).AddComponent<OverworldTreeEvent>();
			tree.truck = truck.transform;
			tree.breakdownConversation = new TextAsset(BreakdownConversation);
			// The bar's icon shows once the breakdown has happened.
			var tavern = root.transform.Find("Tavern");
			var icon = Prefabs.Blank("TavernIcon", tavern.gameObject);
			icon.transform.position = tavern.position;
			Scenes.Trigger(icon).size = new Vector3(2, 2, 2);
			var discoverable = icon.AddComponent<OverworldDiscoverableLocationIcon>();
			discoverable.discoverableCondition = "breakdown-happened";
			discoverable.triggeredActor = tavern.GetComponent<Actor>();
			tree.breakdownSound = new AudioClip("breakdown", 2f);
		}
		root.SetActive(true);
	}

	/// <summary>The road map's loops: the road noise, busy highway or country road, and the truck's engine.</summary>
	static void RoadSounds(GameObject root)
	{
		var sounds = Scenes.Make("_OverworldSounds", root).AddComponent<OverworldSounds>();
		sounds.busyHighwaySound = new AudioClip("busy-highway", 30f);
		sounds.countryRoadSound = new AudioClip("country-road", 30f);
		sounds.engineDrivingSound = new AudioClip("engine-driving", 5f);
		sounds.engineIdleSound = new AudioClip("engine-idle", 5f);
		// The places' own sounds, which their conversations' events play and fade over the road's.
		var go = sounds.gameObject;
		var baitShop = go.AddComponent<OverworldBaitShopSounds>();
		baitShop.tankSound = new AudioClip("bait-shop-tanks", 30f);
		baitShop.flashbackBirdSound = new AudioClip("bait-shop-flashback-bird", 30f);
		baitShop.radioSound = new AudioClip("bait-shop-radio", 30f);
		var church = go.AddComponent<OverworldChurchSounds>();
		church.chorusLoop = new AudioClip("church-chorus", 30f);
		church.chorusTapeLoop = new AudioClip("church-chorus-tape", 30f);
		go.AddComponent<OverworldGuitarPlayerSounds>().guitarLoop = new AudioClip("guitar-loop", 30f);
		go.AddComponent<OverworldMuseumSounds>().museumAmbience = new AudioClip("museum-ambience", 30f);
	}

	/// <summary>Julian riding along over the road map: the bird circles the truck, set beside it at the start.</summary>
	static void Julian(GameObject root, OverworldTruck truck)
	{
		var julian = Scenes.Make("Julian", root);
		julian.tag = "Companion";
		julian.layer = 2;
		var bird = julian.AddComponent<JulianOverworldBird>();
		bird.target = truck.transform;
		bird.groundSpeed = 6; bird.angularSpeed = 90; bird.elevationSpeed = 2; bird.orbitRadius = 3;
		bird.smoothTime = 0.5f; bird.rollMultiplier = 1; bird.elevationRange = new Vector2(2, 4);
		bird.wings = Prefabs.Blank("Wings", julian).transform;
		julian.AddComponent<OverworldJulianFollower>();
		// The bird's wings beat as it circles (quiet while the road's sounds are faded out).
		var flaps = julian.AddComponent<OverworldJulianSounds>();
		flaps.flapClip = new AudioClip("julian-flap", 0.5f);
		flaps.flapVolume = 0.5f;
	}

	public static void Underworld(string level)
	{
		OverworldTruck truck;
		var root = RoadMap(level, out truck);
		foreach (string[] place in Places[level])
		{
			var go = root.transform.Find(place[0]).gameObject;
			PlaceActor(go, place[0]);
			var action = go.AddComponent<UnderworldLoadSceneAction>();
			action.action = "Travel";
			action.movePlayer = false;
			action.destinationSceneName = place[1];
			action.showTitles = action.incrementSceneNumber = GameStateManager.main.sceneNameMap.ContainsKey(place[1]);
		}
		Radio(root, false);
		var sounds = Scenes.Make("_UnderworldSounds", root).AddComponent<UnderworldSounds>();
		sounds.ambienceSound = new AudioClip("underworld-ambience", 30f);
		sounds.engineDrivingSound = new AudioClip("engine-driving", 5f);
		sounds.engineIdleSound = new AudioClip("engine-idle", 5f);
		root.SetActive(true);
	}

	/// <summary>The bird's flight map: the ground trigger that sets the bird's target, the bird and its marker,
	/// the agent that carries the bird's position down to the landmarks, two landmarks and their label.</summary>
	public static void JulianOverworld()
	{
		var root = Scenes.Make("_JulianOverworld");
		var ground = Solid("Ground", root, Vector3.zero, new Vector3(200, 0.02f, 200));
		var target = Scenes.Make("Target", root).transform;
		var birdGo = Scenes.Make("Julian", root);
		birdGo.tag = "Companion";
		birdGo.layer = 2;
		var bird = birdGo.AddComponent<JulianOverworldBird>();
		bird.target = target;
		bird.groundSpeed = 6; bird.angularSpeed = 90; bird.elevationSpeed = 2; bird.orbitRadius = 4;
		bird.smoothTime = 0.5f; bird.rollMultiplier = 1; bird.elevationRange = new Vector2(2, 6);
		bird.wings = Prefabs.Blank("Wings", birdGo).transform;

		var markerGo = Scenes.Make("TargetMarker", root);
		var marker = markerGo.AddComponent<JulianOverworldMarker>();
		marker.julian = bird;
		marker.scaleFactor = 0.5f;
		marker.lines = Prefabs.Blank("Lines", markerGo).transform;

		var trigger = ground.AddComponent<JulianOverworldTrigger>();
		trigger.target = target;
		trigger.bird = bird;
		trigger.marker = marker;
		trigger.forceScreenSpace = true;

		var agent = Solid("LandmarkAgent", root, new Vector3(0, -20, 0), new Vector3(1, 1, 1));
		agent.tag = "Companion";
		agent.layer = 2;
		agent.AddComponent<JulianOverworldLandmarkAgent>().bird = birdGo.transform;

		var label = Scenes.Make("_Label", root).AddComponent<JulianOverworldLabel>();
		label.labelText = LabelText(label.gameObject, out label.labelBox);

		foreach (var landmark in new[] { new { name = "Museum of Dwellings", at = new Vector3(20, -20, 0) }, new { name = "The Forest", at = new Vector3(-20, -20, 20) } })
		{
			var go = Solid(landmark.name, root, landmark.at, new Vector3(16, 4, 16), true);
			go.layer = 2;
			go.AddComponent<JulianOverworldLandmark>().label = landmark.name;
		}

		// The party's stand-in where the bird heads, which the map's actors see as the player, and the place
		// in the forest (above its landmark, as the camera sees it) where the bird lands the party.
		var party = Scenes.Make("Agent", root);
		party.tag = "Player";
		party.layer = 2;
		party.AddComponent<SphereCollider>().isTrigger = true;
		party.AddComponent<JulianOverworldAgent>().julian = bird;
		var landing = Solid("ForestLanding", root, new Vector3(-15, 0, 15), new Vector3(8, 16, 8), true);
		landing.layer = 2;
		PlaceActor(landing, "Forest");
		var land = landing.AddComponent<TravelToSceneAction>();
		land.action = "Land";
		land.movePlayer = false;
		land.destinationSceneName = "Forest";
		// Choosing to land sends the bird to the landing's own spot.
		landing.AddComponent<JulianOverworldVignette>();

		JulianOverworldView(root, bird);
		root.SetActive(true);
	}

	/// <summary>The flight map's camera high above the bird, following its heading and leaning with its roll,
	/// with the compass in view; the pulse on the ground under the bird; the wind, pads and wing flaps; the
	/// notes icon in the screen's corner.</summary>
	static void JulianOverworldView(GameObject root, JulianOverworldBird bird)
	{
		var view = Scenes.Make("_Camera", root).AddComponent<JulianOverworldCamera>();
		view.julian = bird;
		view.pivot = Scenes.Make("Pivot", view.gameObject).transform;
		view.camera_ = GameObject.FindWithTag("MainCamera").transform;
		view.camera_.parent = view.pivot;
		view.camera_.localPosition = new Vector3(0, 60, -10);
		view.camera_.localEulerAngles = new Vector3(80, 0, 0);
		var compass = Scenes.Make("Compass", view.camera_.gameObject);
		compass.AddComponent<MeshRenderer>().material = new Material("compass");
		compass.transform.localPosition = new Vector3(-2.4f, -1.2f, 4);
		compass.transform.localScale = Vector3.one * 0.05f;
		compass.AddComponent<JulianOverworldCompass>();
		view.compass = compass.transform;
		view.pivotMultiplier = 10;
		view.rollMultiplier = 1;

		var pulse = Scenes.Make("_Pulse", root).AddComponent<JulianOverworldPulse>();
		pulse.julian = bird.transform;
		pulse.pulse = Prefabs.Blank("PulseRing", pulse.gameObject).transform;
		pulse.timeScale = 1;

		var sounds = Scenes.Make("_Sounds", root).AddComponent<JulianOverworldSounds>();
		sounds.bird = bird.transform;
		sounds.windClip = new AudioClip("flight-wind", 30);
		sounds.padClip = new AudioClip("flight-pad", 30);
		sounds.outerPadClip = new AudioClip("flight-outer-pad", 30);
		sounds.flapClip = new AudioClip("wing-flap", 0.5f);

		var notes = Scenes.Make("NotesIcon", root);
		notes.AddComponent<MeshRenderer>().material = new Material("notes-icon");
		notes.transform.position = new Vector3(0.94f, 0.92f, 0);
		notes.AddComponent<JulianOverworldNotesIcon>().triggerExtents = new Vector2(0.12f, 0.1f);
	}

	/// <summary>The barricade: the truck's stop clip playing, the motorcycle the shake leaves alone.</summary>
	public static void Barricade()
	{
		var root = Scenes.Make("_Barricade");
		// The stop lasts past BarricadeTruckAudioFade's timeline (the cave is silent again by 24 s).
		var anim = Scenes.Anim(Scenes.Make("BarricadeAnimation", root), 28f, "BarricadeTruckStop");
		var staging = Scenes.Make("_Staging", root).AddComponent<BarricadeStaging>();
		staging.barricadeAnimation = anim;
		staging.motorcycleBody = Scenes.Make("MotorcycleBody", root).transform;
		staging.motorcycleShadow = Scenes.Make("MotorcycleShadow", root).transform;
		var truck = Scenes.Make("Truck", root).AddComponent<BarricadeTruck>();
		truck.body = Scenes.Make("Body", truck.gameObject).transform;
		Scenes.Make("_AudioFade", root).AddComponent<BarricadeTruckAudioFade>();
		// The camera keeps the barricade in sight; the horses by it idle out of step and flick their tails.
		var focus = Scenes.Make("CameraFocus", root);
		focus.transform.position = new Vector3(0, 1, 12);
		Scenes.Make("_Camera", root).AddComponent<BarricadeCamera>().cameraFocus = focus.transform;
		for (int i = 0; i < 2; i++)
		{
			var horse = Scenes.Make("Horse" + i, root);
			horse.transform.position = new Vector3(-3 + 6 * i, 0, 14);
			var armature = Scenes.Make("Root", Scenes.Make("HorseArmature", horse));
			Scenes.Make("Neck1", Scenes.Make("Torso", armature));
			Scenes.Make("Tail1", Scenes.Make("Hip", armature));
			var clips = Scenes.Anim(horse, 4, "BarricadeHorseIdle", "BarricadeHorseTailwag", "BarricadeHorseTailflick1", "BarricadeHorseTailflick2");
			clips.wrapMode = WrapMode.Loop;
			clips.playAutomatically = false;
			var idle = horse.AddComponent<BarricadeHorse>();
			idle.offset = 1.5f * i;
			idle.speed = 1;
		}
		root.SetActive(true);
		anim.Play("BarricadeTruckStop");
	}
}
