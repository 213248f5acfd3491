using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sound placed in the scene: this object's AudioSource, heard from
/// where it stands, handed to the AudioManager so that tag fades reach it. player is its
/// PlayingSound; it exists from this component's Start, so scripts that use it in their own Start
/// wait a frame. The base volume that tag fade-ins return to is the source's volume as set in the
/// scene, read before any script changes it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class LocalSound : MonoBehaviour
{
	/// <summary>
	/// Tags for the AudioManager's tag fades, e.g. "inside" or "tv".
	/// </summary>
	public List<string> tags = new List<string>();

	public PlayingSound player;

	private float sceneVolume;

	public void Awake()
	{
		sceneVolume = audio.volume;
	}

	public void Start()
	{
		player = AudioManager.RegisterSound(audio, sceneVolume);

		foreach (string tag in tags)
		{
			if (!player.tags.Contains(tag))
			{
				player.tags.Add(tag);
			}
		}
	}
}
