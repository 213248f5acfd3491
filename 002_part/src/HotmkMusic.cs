/*
 * A singleton layers music cues: a new cue fades in while the playing ones duck to duckVolume, and
 * an end cue instead fades them out, blocks later cues and fades everything out 45 seconds on.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotmkMusic : MonoBehaviour
{
	public static HotmkMusic main;
	public float fadeSpeed = 0.125f;
	public float duckVolume = 0.25f;
	private List<string> playingCues;
	private bool ended;

	void Awake()
	{
		// Only the first instance becomes main; later ones still build their own list.
		if (!main)
		{
			main = this;
		}

		playingCues = new List<string>();
	}
	
	public void PlayCue(string clipName, bool end)
	{
		if (ended) return;

		if (end)
		{
			foreach (string c in playingCues)
			{
				AudioEventManager.main.FadeOut(c, fadeSpeed, true);
			}
		}
		else
		{
			foreach (string c in playingCues)
			{
				AudioEventManager.main.FadeTo(c, duckVolume, fadeSpeed, true);
			}
		}

		// The Contains check keeps a replayed cue from being listed twice.
		if (!playingCues.Contains(clipName))
		{
			playingCues.Add(clipName);
		}

		AudioEventManager.main.FadeIn(clipName, fadeSpeed);

		if (end)
		{
			ended = true;

			StartCoroutine(TimeUtils.Delay(() => {
				foreach (string c in playingCues)
				{
					AudioEventManager.main.FadeOut(c, 0.025f, true);
				}
			}, 45f));
		}
	}
}
