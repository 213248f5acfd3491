// Parts of the game's scripts that the other builders' levels hold but do not build themselves,
// chained onto those levels' contents: each runs after the level's own builder.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ScenesParts
{
	/// <summary>Registered after the other levels' contents.</summary>
	public static void Register()
	{
		Chain("Barricade", BarricadeSounds);
		Chain("ElkhornMine", ElkhornMineLineArt);
		Chain("OverworldActThree", TavernArea);
		Chain("LysettesKitchen", KitchenRain);
		Chain("Hotmk", HotmkGateHint);
		Chain("Distillery", DistillerySounds);
		Chain("MarquezFarm", WeaverGlasses);
		Chain("Hotmk", HotmkDialogOverlay);
		Chain("Distillery", DistilleryDialogOverlay);
	}

	/// <summary>The Weaver's glasses (where their name points: no level holds other glasses lines of that
	/// shape), line art at her eyes.</summary>
	static void WeaverGlasses()
	{
		var glasses = Prefabs.Blank("Glasses", GameObject.Find("Weaver"));
		glasses.transform.localPosition = new Vector3(0, 1.6f, 0);
		glasses.AddComponent<WeaverGlassesLines>();
	}


	/// <summary>The mountain's camera looks down and back along z from high above, where the managers' DialogOverlay
	/// (its trigger's depth follows from where it stands) would come before the conversation's texts: here it stands
	/// far along z, beyond them and before the ground (at Donald's ledge, where the camera looks back along z, behind it).</summary>
	static void HotmkDialogOverlay()
	{
		GameObject.Find("DialogOverlay").transform.position = new Vector3(0, 0, 600);
	}

	/// <summary>The Distillery's cameras look back along z: here the overlay stands (after its Start's move of 10 along z)
	/// at z -40, some 28 units beyond the conversation's texts as the camera looks, well before the ground.</summary>
	static void DistilleryDialogOverlay()
	{
		GameObject.Find("DialogOverlay").transform.position = new Vector3(0, 0, -50);
	}

	static void Chain(string level, Action part)
	{
		Action contents;
		Scenes.LevelContents.TryGetValue(level, out contents);
		Scenes.LevelContents[level] = contents + part;
	}

	/// <summary>A skeleton's trail (called by its builder before it wakes, as the manager gathers its trails in
	/// Awake): a copy of the body that MeshTrail draws in fading earlier poses, as long as the skeleton's own
	/// motion makes it, with a VisibilityProxy that tells it when it is in view, and the bones' outline that a
	/// RendererDriver keeps in step with the body.</summary>
	public static void SkeletonTrail(MeshTrailManager trails)
	{
		trails.motionPoints = new[] { trails.transform };
		var body = Prefabs.Blank("Trail", trails.gameObject);
		var trail = body.AddComponent<MeshTrail>();
		trail.frameCount = 8;
		trail.fadePropertyName = "_Fade";
		trail.fadeMultiplier = 1;
		Prefabs.Blank("TrailProxy", body).AddComponent<VisibilityProxy>().parent = body;
		// The bones' outline shows as the body does, with the glitch's gauss that SkeletonGlitch sets on it.
		var outline = Prefabs.Blank("Outline", body).AddComponent<RendererDriver>();
		outline.propertyName = "_SkeletonGauss";
		outline.input = new RendererDriverInput { gameObject = body, propertyName = "_SkeletonGauss" };
	}

	/// <summary>The mine's line art, lit by the tram's lamp: the level's LineLightGlobal takes the lamp as its
	/// primary light, and the tunnel's outline (a LineFilter with its line data, and a LineLight) follows it.</summary>
	static void ElkhornMineLineArt()
	{
		var lamp = UnityEngine.Object.FindObjectsOfType(typeof(ElkhornMineTramLight)).Cast<ElkhornMineTramLight>().First();
		LineLightGlobal.main.primaryLight = lamp.GetComponent<Light>();
		var lineData = Prefabs.Quad();
		lineData.uv = new Vector2[4];
		lineData.SetIndices(new[] { 0, 1, 1, 2, 2, 3, 3, 0 }, MeshTopology.Lines, 0);
		var outline = Prefabs.Blank("TunnelOutline", null);
		outline.transform.position = new Vector3(0, 1, 6);
		outline.transform.localScale = new Vector3(4, 3, 1);
		outline.AddComponent<LineFilter>().lineData = lineData;
		outline.AddComponent<LineLight>();
		outline.SetActive(true);
	}

	/// <summary>The area around the tavern on act three's road map: a trigger whose ColliderEventTrigger fires
	/// enter-tavern-area and exit-tavern-area as the truck (the Player) drives in and out, which the bike
	/// that follows the truck listens to (it leads to the bar).</summary>
	static void TavernArea()
	{
		var area = Scenes.Make("TavernArea");
		area.transform.position = GameObject.Find("Tavern").transform.position;
		area.layer = 2;
		Scenes.Trigger(area).size = new Vector3(5, 4, 5);
		var trigger = area.AddComponent<ColliderEventTrigger>();
		trigger.enterEvent = "enter-tavern-area";
		trigger.exitEvent = "exit-tavern-area";
		area.SetActive(true);
	}

	/// <summary>The rain outside Lysette's window (its flicker is in the staging's lights): a RainEmitter under
	/// the staging's outside, two layers of the rain sheet prefab.</summary>
	static void KitchenRain()
	{
		var sheet = EngineHost.Prefab(() => {
			var go = Scenes.Make("RainSheet");
			go.AddComponent<MeshRenderer>().material = new Material("rain");
			var rainSheet = go.AddComponent<RainSheet>();
			rainSheet.particleCount = 40;
			rainSheet.particleExtents = new Vector3(4, 3, 0.5f);
			rainSheet.particleVector = Vector3.down * 0.3f;
			rainSheet.headColor = Color.white;
			rainSheet.tailColor = Color.black;
			go.SetActive(true);
			return go;
		});
		var outside = UnityEngine.Object.FindObjectsOfType(typeof(LysettesKitchenStaging)).Cast<LysettesKitchenStaging>().First().outside;
		var rain = Scenes.Make("Rain", outside.gameObject).AddComponent<RainEmitter>();
		rain.rainSheet = sheet;
		rain.layers = 2;
		rain.speed = 4;
		rain.gameObject.SetActive(true);
	}

	/// <summary>The barricade's sounds: the truck's engine, a LocalSound tagged "truck" that
	/// BarricadeTruckAudioFade fades out, and the cave ambience that it fades in and out by name.</summary>
	static void BarricadeSounds()
	{
		AudioEventManager.main.clips.Add(new AudioClip("cave-ambience", 10));
		var engine = Scenes.Make("TruckEngine");
		var source = engine.AddComponent<AudioSource>();
		source.clip = new AudioClip("truck-engine", 4);
		source.loop = true;
		source.volume = 0.8f;
		engine.AddComponent<LocalSound>().tags = new List<string> { "truck" };
		engine.SetActive(true);
	}

	/// <summary>The mountain's gate hint (the collider HotmkGates switches on when the gate unlocks): a click on
	/// the open gate drops the marker past it, on the way up to Donald's ledge, through its MarkerHint.</summary>
	static void HotmkGateHint()
	{
		var gateHint = GameObject.Find("GateHint");
		// The gateway's near side, where the way comes down to it.
		gateHint.transform.position = GameObject.Find("Gates").transform.position - Vector3.forward * 1.5f;
		gateHint.GetComponent<BoxCollider>().size = new Vector3(4, 3, 3);
		var hint = gateHint.AddComponent<MarkerHint>();
		hint.hint = Scenes.Place("GateHintSpot", new Vector3(7, -30, 3));
		hint.maxDistance = 1;
	}

	/// <summary>The distillery's surface and underground sounds: each on an object that an EventConditionalObject
	/// shows and hides on the enable-/disable- events DistilleryStaging fires as the party goes between the surface
	/// and the underground; and the tape that runs while a quieted skeleton talks (DistillerySounds).</summary>
	static void DistillerySounds()
	{
		var tape = Scenes.Make("_Sounds").AddComponent<DistillerySounds>();
		tape.tapeRunningClip = new AudioClip("tape-running", 4);
		tape.tapeStartClip = new AudioClip("tape-start", 0.5f);
		tape.tapeStopClip = new AudioClip("tape-stop", 0.5f);
		tape.gameObject.SetActive(true);
		foreach (string place in new[] { "surface", "underground" })
		{
			var sounds = Scenes.Make(place == "surface" ? "SurfaceSounds" : "UndergroundSounds");
			var source = sounds.AddComponent<AudioSource>();
			source.clip = new AudioClip("distillery-" + place, 30);
			source.loop = true;
			var shown = sounds.AddComponent<EventConditionalObject>();
			shown.enableEvent = "enable-" + place + "-sounds";
			shown.disableEvent = "disable-" + place + "-sounds";
			sounds.SetActive(true);
		}
	}
}
