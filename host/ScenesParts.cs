// Parts of the first commit that the other builders' levels hold but do not build themselves (issue 23),
// chained onto those levels' contents: each runs after the level's own builder.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ScenesParts
{
	/// <summary>Registered after the other levels' contents.</summary>
	public static void Register()
	{
		Chain("Barricade", BarricadeSounds);
	}

	static void Chain(string level, Action part)
	{
		Action contents;
		Scenes.LevelContents.TryGetValue(level, out contents);
		Scenes.LevelContents[level] = contents + part;
	}

	/// <summary>A skeleton's trail (called by its builder before it wakes, as the manager gathers its trails in
	/// Awake): a copy of the body that MeshTrail draws in fading earlier poses, as long as the skeleton's own
	/// motion makes it, with a VisibilityProxy that tells it when it is in view.</summary>
	public static void SkeletonTrail(MeshTrailManager trails)
	{
		trails.motionPoints = new[] { trails.transform };
		var body = Prefabs.Blank("Trail", trails.gameObject);
		var trail = body.AddComponent<MeshTrail>();
		trail.frameCount = 8;
		trail.fadePropertyName = "_Fade";
		trail.fadeMultiplier = 1;
		Prefabs.Blank("TrailProxy", body).AddComponent<VisibilityProxy>().parent = body;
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
}
