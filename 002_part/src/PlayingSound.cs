using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A handle on one AudioSource known to the AudioManager: a clip it started with PlayClip, a source
/// adopted with RegisterSound, or the source of a LocalSound. Volume and Pitch are the source's own
/// values (absolute, not relative to baseVolume); baseVolume is the volume the sound was started or
/// registered with, the level that FadeIn and tag fade-ins return to. Tags group sounds so that the
/// AudioManager can fade them together.
///
/// Fades are coroutines: the caller runs them with StartCoroutine and they move the source volume
/// linearly, frame by frame, over the given seconds of game time. A newer fade, or a direct write to
/// Volume, takes over from a fade still running, which then stops where it is.
/// </summary>
public class PlayingSound
{
	public AudioSource source;
	public float baseVolume;
	public List<string> tags = new List<string>();

	// Set when the AudioManager created the source itself and so removes it once a one-shot ends.
	internal bool owned;
	// Set by Stop and cleared by Play, so a sound stopped on purpose is kept for a later Play.
	internal bool stopped;

	// Each fade takes the next number; a fade that no longer holds the latest number gives up.
	private int fadeNumber;

	public PlayingSound(AudioSource source, float baseVolume)
	{
		this.source = source;
		this.baseVolume = baseVolume;
	}

	/// <summary>
	/// The source volume. Writing it cancels a running fade. A sound whose source is gone reads 0
	/// and ignores writes.
	/// </summary>
	public float Volume
	{
		get
		{
			return source != null ? source.volume : 0f;
		}
		set
		{
			fadeNumber++;
			if (source != null)
				source.volume = value;
		}
	}

	/// <summary>
	/// The source pitch: 1 is normal speed, 0 halts the clip and a negative pitch plays it backwards.
	/// </summary>
	public float Pitch
	{
		get
		{
			return source != null ? source.pitch : 1f;
		}
		set
		{
			if (source != null)
				source.pitch = value;
		}
	}

	/// <summary>
	/// Plays the clip from its start, restarting it if it is already playing.
	/// </summary>
	public void Play()
	{
		stopped = false;
		if (source != null)
			source.Play();
	}

	/// <summary>
	/// Stops the clip and rewinds it; the sound stays registered, so Play starts it again.
	/// </summary>
	public void Stop()
	{
		stopped = true;
		if (source != null)
			source.Stop();
	}

	/// <summary>
	/// Fades from the current volume up to baseVolume over duration seconds.
	/// </summary>
	public IEnumerator FadeIn(float duration)
	{
		return Fade(duration, baseVolume, false);
	}

	/// <summary>
	/// Fades from the current volume down to silence over duration seconds. The clip keeps
	/// playing, silent, so a later fade-in carries on from where it is.
	/// </summary>
	public IEnumerator FadeOut(float duration)
	{
		return Fade(duration, 0f, false);
	}

	/// <summary>
	/// Fades from the current volume to the given source volume over duration seconds.
	/// </summary>
	public IEnumerator FadeTo(float duration, float target)
	{
		return Fade(duration, target, false);
	}

	/// <summary>
	/// The fade behind FadeIn, FadeOut, FadeTo and the AudioManager's tag fades. With
	/// controlPlayback a stopped sound fading towards a volume above zero is started first, from
	/// silence, and a sound that this fade leaves silent is stopped at the end.
	/// </summary>
	internal IEnumerator Fade(float duration, float target, bool controlPlayback)
	{
		int number = ++fadeNumber;

		if (source == null)
			yield break;

		if (controlPlayback && target > 0f && !source.isPlaying)
		{
			source.volume = 0f;
			Play();
		}

		float from = source.volume;
		float elapsed = 0f;

		while (elapsed < duration)
		{
			yield return null;

			if (number != fadeNumber || source == null)
				yield break;

			elapsed += Time.deltaTime;
			source.volume = Mathf.Lerp(from, target, elapsed / duration);
		}

		source.volume = target;

		if (controlPlayback && source.volume <= 0f)
			Stop();
	}
}
