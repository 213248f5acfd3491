// What the Xanadu level (the computer game inside the game) and the LowerDepthsRift level (the VR act) hold
// beyond the managers (Scenes.cs), built as the scenes would hold them: blank art, the real components.
using System.Collections.Generic;
using UnityEngine;

public static class ScenesXanadu
{
	public static void Register()
	{
		Scenes.LevelContents["Xanadu"] = () => Xanadu();
		Scenes.LevelContents["LowerDepthsRift"] = () => LowerDepthsRift();
	}

	static Transform Child(string name, GameObject parent)
	{
		return Scenes.Make(name, parent).transform;
	}

	/// <summary>The dialog text for the Xanadu screen: the typewriter's layers, whose glyphs fire key events.
	/// The body layer (~) is drawn by the teletype shader, with its noise texture; the glitch layer ($)
	/// flickers.</summary>
	public static GameObject XanaduDialogText()
	{
		return EngineHost.Prefab(() => {
			var go = Scenes.Make("XanaduDialogText");
			var text = Prefabs.Text(go);
			foreach (var token in new[] { "~", "^", "|", "@", "$" })
			{
				var layer = Scenes.Make("Layer" + token, go);
				var guiText = layer.AddComponent<GUIText>();
				text.layers.Add(new TextRendererLayer { token = token, guiText = guiText, keyEvent = "typewriter-on-key-unbuffered" });
				if (token == "~")
				{
					guiText.material = new Material("teletype");
					guiText.material.SetTexture("_Noise", new Texture2D(64, 64));
					layer.AddComponent<GUITextTeletype>();
				}
				if (token == "$") layer.AddComponent<GUITextFlicker>();
			}
			go.SetActive(true);
			return go;
		});
	}

	/// <summary>
	/// The Xanadu room: the vector display with its simulation scenes, the noise, the staging and the
	/// typewriter, the assistants game, and the opening conversation whose first line shows the pdp:
	/// the scripts load no simulation scene when the level loads (only the debug keys do), so what the
	/// screen first shows comes from the conversation's events (display-pdp, display-resources, back-to-hotmk) and from
	/// a title's nextScene. researchResults and opening default to the data files.
	/// </summary>
	public static GameObject Xanadu(TextAsset researchResults = null, TextAsset opening = null)
	{
		GUIManager.main.dialogTextRendererPrefab = XanaduDialogText();

		var root = Scenes.Make("_Xanadu");
		root.AddComponent<XanaduDisplay>();
		// The main camera stands where the staging's full view looks at the display, so the distance that
		// XanaduTesting slides it along (z 30 to 10) keeps it facing the display.
		Camera.main.transform.position = new Vector3(0, 0, 30);
		Camera.main.transform.localEulerAngles = new Vector3(357.9f, 180, 0);

		var noise = root.AddComponent<XanaduNoise>();
		noise.vectorTransform = Child("Vector", root);
		noise.clicks = new[] { new AudioClip("xanadu-click", 0.1f) };
		noise.baseClickVolume = 0.2f;
		// While the simulation is glitched, the noise steps through these settings.
		root.AddComponent<XanaduNoiseSequencer>().sequence = new[] {
			new XanaduNoiseSetting { level = 0.8f, scale = 1, speed = 1, minDuration = 0.5f, maxDuration = 2 },
			new XanaduNoiseSetting { level = 0.2f, scale = 2, speed = 0.5f, minDuration = 1, maxDuration = 4 } };

		var simulationCamera = Scenes.Make("SimulationCamera", root).AddComponent<Camera>();
		var simulation = root.AddComponent<XanaduSimulation>();
		simulation.simulationCamera = simulationCamera;
		simulation.glitchedSuffix = "-glitched";
		simulation.defaultBeamScale = 1;
		simulation.defaultBeamSpeed = 1;
		simulation.defaultNoiseLevel = 0.1f;
		simulation.defaultNoiseScale = 1;
		simulation.defaultNoiseSpeed = 1;
		var scenes = new List<XanaduScene>();
		System.Func<string, GameObject> scene = name => {
			var sceneRoot = Scenes.Make("Scene " + name, noise.vectorTransform.gameObject);
			sceneRoot.SetActive(false);
			scenes.Add(new XanaduScene { name = name, root = sceneRoot });
			return sceneRoot;
		};

		var title = scene("title-xanadu").AddComponent<XanaduTitleXanadu>();
		title.frames = new[] { Child("Frame1", title.gameObject), Child("Frame2", title.gameObject) };
		scene("title-road").AddComponent<XanaduTitle>().nextScene = "road";
		var pdp = scene("pdp");
		pdp.AddComponent<XanaduPdp>().skeletons = Child("Skeletons", pdp);
		Prefabs.Blank("PdpLight", pdp).AddComponent<XanaduPdpLight>().rate = 1;
		Prefabs.Blank("PdpLines", pdp).AddComponent<XanaduVectorLines>();
		scene("rip").AddComponent<XanaduRip>();
		var resourcesRoot = scene("resources");
		var resources = resourcesRoot.AddComponent<XanaduResources>();
		resources.gridLine1 = Child("Grid1", resourcesRoot);
		resources.gridLine2 = Child("Grid2", resourcesRoot);
		resources.gridLine3 = Child("Grid3", resourcesRoot);
		resources.pieLines = new[] { Child("Pie1", resourcesRoot), Child("Pie2", resourcesRoot) };
		resources.barLines = new[] { Child("Bar1", resourcesRoot), Child("Bar2", resourcesRoot) };
		resources.screens = new[] { Scenes.Make("Screen1", resourcesRoot), Scenes.Make("Screen2", resourcesRoot) };
		// The mountain's lines, which the display goes back to as the computer is left (back-to-hotmk).
		Prefabs.Blank("HotmkLines", scene("hotmk")).AddComponent<XanaduVectorLines>();
		scene("road").AddComponent<XanaduRoad>();
		scene("tunnel").AddComponent<XanaduTunnel>();
		var skeletonRoot = scene("skeleton");
		Scenes.Anim(skeletonRoot, 2, "walk");
		Prefabs.Blank("Bones", skeletonRoot);
		var skeleton = skeletonRoot.AddComponent<XanaduSkeleton>();
		skeleton.animationName = "walk";
		skeleton.animationDelay = 1;
		skeleton.speed = 1;
		simulation.scenes = scenes.ToArray();

		var staging = root.AddComponent<XanaduStaging>();
		staging.backdropFire = Child("BackdropFire", root);
		staging.backdropTransform = Child("Backdrop", root);

		var lighting = root.AddComponent<XanaduLighting>();
		lighting.mainLight = Scenes.Make("MainLight", root).AddComponent<Light>();
		lighting.lowLight = Scenes.Make("LowLight", root).AddComponent<Light>();
		lighting.lowLightColor = Color.black;
		lighting.highLightColor = Color.white;
		lighting.backdrop = Prefabs.Blank("BackdropArt", root).transform;
		lighting.backdropLines = Prefabs.Blank("BackdropLines", root).transform;
		lighting.backdropFire = Prefabs.Blank("BackdropFireArt", root).transform;

		var typewriterRoot = Scenes.Make("Typewriter", root);
		var typewriter = typewriterRoot.AddComponent<XanaduTypewriter>();
		typewriter.typewriter = typewriterRoot.transform;
		typewriter.carriage = Child("Carriage", typewriterRoot);
		typewriter.paper = Prefabs.Blank("Paper", typewriterRoot).transform;
		typewriter.keys = Child("Keys", typewriterRoot);
		Child("Key1", typewriter.keys.gameObject);
		Child("Key2", typewriter.keys.gameObject);
		typewriter.carriageExtent = 1;
		typewriterRoot.AddComponent<XanaduTypewriterBuffer>();
		typewriterRoot.AddComponent<AudioSource>();
		var sound = typewriterRoot.AddComponent<XanaduTypewriterSound>();
		sound.keySounds = new List<AudioClip> { new AudioClip("key1", 0.1f), new AudioClip("key2", 0.1f) };
		sound.glitchKeySounds = new List<AudioClip> { new AudioClip("glitch-key1", 0.1f), new AudioClip("glitch-key2", 0.1f) };
		sound.newlineSound = new AudioClip("newline", 0.5f);
		sound.glitchNewlineSound = new AudioClip("glitch-newline", 0.5f);
		sound.keyVolume = sound.newlineVolume = 1;

		// The MIDI controller on the desk (the host's stand-in device, Commands.midiDevice) drives the
		// shader globals and, through XanaduTesting, the camera distance, the ghosting and the noise.
		var midi = Scenes.Make("_Midi", root).AddComponent<MidiControl>();
		midi.portName = Commands.midiDevice.Name;
		midi.maxControls = 8;
		midi.resolution = 127;
		midi.smoothing = 0.1f;
		midi.gameObject.AddComponent<MidiControlShaderGlobals>();
		root.AddComponent<XanaduTesting>();

		// The room's hum, which the conversation's audioFade brings in and takes out.
		AudioEventManager.main.clips.Add(new AudioClip("xanadu-hum", 8));

		root.AddComponent<XanaduResourcesMetaGame>().researchResultsXml = researchResults ?? Scenes.Data("XanaduResearchResults.xml");
		root.AddComponent<DisplayTestDialog>().dialogFile = opening ?? Scenes.Data("XanaduOpening.xml");

		root.SetActive(true);
		return root;
	}

	/// <summary>A drinker in the VR act, facing the rig: a body the gaze cursor hits, a head that turns to a
	/// point of interest, and its name for the conversations' looks.</summary>
	static LowerDepthsRiftAttnChar Drinker(string name, GameObject root, Vector3 position)
	{
		var character = Prefabs.Blank(name, root);
		character.transform.position = position;
		character.transform.rotation = Quaternion.Euler(0, 180, 0);
		character.AddComponent<BoxCollider>();
		var head = Child("Head", character);
		head.localPosition = new Vector3(0, 0.4f, 0);
		var poi = character.AddComponent<CharacterPointOfInterest>();
		poi.head = head;
		poi.manual = true;
		return new LowerDepthsRiftAttnChar { name = name.ToLower(), poi = poi, focus = head };
	}

	static LowerDepthsRiftConversation Lines(GameObject character, TextAsset xml)
	{
		var lines = character.AddComponent<LowerDepthsRiftConversation>();
		lines.conversationXML = xml;
		return lines;
	}

	/// <summary>
	/// The VR act: the headset rig (two eye cameras under the camera controller) with the sightline and
	/// the gaze cursor, which the mouse aims within maxAngle of the sightline (no headset here); the
	/// dialog manager with its text; Johnny and Junebug at the bar, 5 units ahead and 2 to either side,
	/// with their lines, looks and swigs (Johnny's first; Junebug's wait for his and end the act), and
	/// Johnny's guitar, out once he tunes up; and the barman straight ahead, a dialog zone whose lines
	/// show while the sightline rests on him.
	/// </summary>
	public static GameObject LowerDepthsRift()
	{
		var root = Scenes.Make("_LowerDepthsRift");

		var rig = Scenes.Make("Rift", root);
		rig.AddComponent<OVRCameraController>();
		Scenes.Make("CameraLeft", rig).AddComponent<Camera>().transform.localPosition = new Vector3(-0.03f, 0, 0);
		Scenes.Make("CameraRight", rig).AddComponent<Camera>().transform.localPosition = new Vector3(0.03f, 0, 0);
		var sightline = Scenes.Make("Sightline", root).AddComponent<RiftSightline>();
		sightline.riftTransform = rig.transform;
		var cursor = Scenes.Make("RiftCursor", root).AddComponent<RiftCursor>();
		cursor.sensitivity = new Vector2(1, 1);
		cursor.maxAngle = 45;
		cursor.gameObject.layer = 2;
		root.AddComponent<RiftCorrectionShortcuts>();

		// The lines hang below the gaze, 3 units out, and follow the head on a spring.
		var manager = Scenes.Make("_RiftDialog", root).AddComponent<LowerDepthsRiftDialogManager>();
		manager.textMesh = Scenes.Make("RiftText", root).AddComponent<TextMesh>();
		var anchor = Child("TextAnchor", sightline.gameObject);
		anchor.localPosition = new Vector3(0, -0.5f, 3);
		var spring = manager.textMesh.gameObject.AddComponent<HookeConstraint>();
		spring.target = anchor;
		spring.constrainPosition = spring.constrainForward = true;
		spring.positionSpring = spring.forwardSpring = Vector3.one * 0.1f;
		spring.positionDamping = spring.forwardDamping = Vector3.one * 0.8f;

		var johnny = Drinker("Johnny", root, new Vector3(-2, 0, 5));
		Lines(johnny.poi.gameObject, Scenes.Data("LowerDepthsRiftJohnny.xml"));
		Scenes.Anim(johnny.poi.gameObject, 1.5f, "swig");
		var swig = johnny.poi.gameObject.AddComponent<LowerDepthsRiftSwig>();
		swig.characterName = johnny.name;
		swig.swigAnimation = "swig";
		// Johnny's guitar comes out when he tunes up.
		var guitar = Prefabs.Blank("Guitar", johnny.poi.gameObject);
		var shown = guitar.AddComponent<EventConditionalObject>();
		shown.enableEvent = "johnny-tunes-up";
		shown.disableEvent = "";
		shown.onByDefault = false;
		var junebug = Drinker("Junebug", root, new Vector3(2, 0, 5));
		var song = Lines(junebug.poi.gameObject, Scenes.Data("LowerDepthsRiftConversation.xml"));
		song.waitForEvent = "johnny-tunes-up";
		song.triggerActEndingWhenDone = true;
		root.AddComponent<LowerDepthsRiftAttn>().characters = new[] { johnny, junebug };

		var barman = Prefabs.Blank("Barman", root);
		barman.transform.position = new Vector3(0, 0, 9);
		barman.AddComponent<BoxCollider>();
		barman.layer = 8;
		barman.AddComponent<RiftDialogZone>().dialogText = Scenes.Data("LowerDepthsRiftBar.xml");
		var display = Scenes.Make("_RiftDialogDisplay", root).AddComponent<RiftDialogDisplay>();
		display.textMesh = Scenes.Make("BarText", root).AddComponent<TextMesh>();
		display.lookOrigin = sightline.transform;
		display.dialogZoneLayerMask = 1 << 8;
		display.dialogAdvanceDuration = 3;

		// The audience at the tables behind: each watches Junebug while she moves, else its own table or the
		// room, and turns to the barfly once the gaze has been away from the bar a while; their coughs and applause.
		root.AddComponent<LowerDepthsRiftAct>();
		var audience = Scenes.Make("_Audience", root).AddComponent<LowerDepthsRiftAudience>();
		audience.mainPoi = junebug.focus;
		audience.auxPoi = new[] { barman.transform, johnny.focus };
		audience.barflyPoi = Child("Barfly", root);
		audience.barflyPoi.position = new Vector3(4, 0.4f, -4);
		var coughs = new System.Collections.Generic.List<AudioSource>();
		for (int i = 0; i < 3; i++)
		{
			var member = Drinker("Patron" + i, root, new Vector3(-3 + 3 * i, 0, -5));
			member.poi.gameObject.layer = 2;
			member.poi.transform.rotation = Quaternion.identity;
			var watcher = member.poi.gameObject.AddComponent<LowerDepthsRiftAudienceMember>();
			watcher.attentionSpeed = 1 + i * 0.5f;
			watcher.localPoi = i == 1 ? new[] { Child("Table", member.poi.gameObject) } : new Transform[0];
			coughs.Add(member.poi.gameObject.AddComponent<AudioSource>());
		}
		var sounds = audience.gameObject.AddComponent<LowerDepthsRiftAudienceSounds>();
		audience.gameObject.AddComponent<AudioSource>().clip = new AudioClip("applause", 4);
		sounds.coughSources = coughs;
		sounds.coughClips = new System.Collections.Generic.List<AudioClip>();
		for (int i = 0; i < 5; i++) sounds.coughClips.Add(new AudioClip("cough-" + i, 0.5f));

		root.SetActive(true);
		return root;
	}
}
