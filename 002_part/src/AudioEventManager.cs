using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named ambience and music clips that conversations (the audioFade line, see
/// DialogAudioFadeEvent) and scene scripts start, fade, re-pitch and remove by name. The names are
/// the names of the clips in the clips list. A clip in play has its own source, on a child of this
/// object, heard the same wherever the listener is, and a level from 0 to 1.
///
/// Fade speeds are rates: the level moves by speed per second, so a whole fade from 0 to 1 takes
/// 1 / speed seconds (the dialog's time="4" becomes speed 0.25) and a partial one proportionally
/// less. A fade takes over from a fade already running on the clip. FadeIn and FadeTo start a
/// clip that is not in play, from silence; FadeOut leaves a clip it finds silent in play unless
/// destroy is set, in which case the clip is removed once it reaches 0.
/// </summary>
public class AudioEventManager : MonoBehaviour
{
	public static AudioEventManager main;

	/// <summary>
	/// The clips that can be played, looked up by their names.
	/// </summary>
	public List<AudioClip> clips = new List<AudioClip>();

	private Dictionary<string, PlayingAudioEventClip> playing = new Dictionary<string, PlayingAudioEventClip>();

	public void Awake()
	{
		if (main == null)
		{
			main = this;
		}
	}

	public void Update()
	{
		List<string> finished = null;

		foreach (PlayingAudioEventClip clip in playing.Values)
		{
			if (clip.Step(Time.deltaTime))
			{
				if (finished == null)
					finished = new List<string>();
				finished.Add(clip.name);
			}
		}

		if (finished != null)
		{
			foreach (string clipName in finished)
			{
				RemoveClip(clipName);
			}
		}
	}

	public void OnDestroy()
	{
		if (main == this)
		{
			main = null;
		}
	}

	/// <summary>
	/// Puts the clip at full level at once, starting it if it is not in play. A clip already
	/// playing carries on from where it is.
	/// </summary>
	public void Play(string clipName)
	{
		PlayingAudioEventClip clip = StartClip(clipName, 1.0f);
		if (clip != null)
			clip.SetVolume(1.0f);
	}

	/// <summary>
	/// Fades the clip up to full level at speed per second, starting it from silence if it is
	/// not in play.
	/// </summary>
	public void FadeIn(string clipName, float speed)
	{
		PlayingAudioEventClip clip = StartClip(clipName, 0.0f);
		if (clip != null)
			clip.FadeTowards(1.0f, speed, false);
	}

	/// <summary>
	/// Fades the clip down to silence at speed per second; with destroy it is removed when it
	/// gets there. A clip not in play is left alone.
	/// </summary>
	public void FadeOut(string clipName, float speed, bool destroy = false)
	{
		PlayingAudioEventClip clip;
		if (playing.TryGetValue(clipName, out clip))
			clip.FadeTowards(0.0f, speed, destroy);
	}

	/// <summary>
	/// Fades the clip to the target level at speed per second, starting it from silence if it is
	/// not in play. With destroy, a fade that ends at 0 removes the clip, as FadeOut does.
	/// </summary>
	public void FadeTo(string clipName, float target, float speed, bool destroy = false)
	{
		PlayingAudioEventClip clip = StartClip(clipName, 0.0f);
		if (clip != null)
			clip.FadeTowards(target, speed, destroy);
	}

	/// <summary>
	/// FadeIn for every clip in play whose name is not among the exceptions (names match exactly).
	/// </summary>
	public void FadeInAll(float speed, List<string> exceptions)
	{
		foreach (string clipName in ClipsInPlayExcept(exceptions))
			FadeIn(clipName, speed);
	}

	public void FadeOutAll(float speed, List<string> exceptions, bool destroy)
	{
		foreach (string clipName in ClipsInPlayExcept(exceptions))
			FadeOut(clipName, speed, destroy);
	}

	public void FadeAllTo(float target, float speed, List<string> exceptions)
	{
		foreach (string clipName in ClipsInPlayExcept(exceptions))
			FadeTo(clipName, target, speed, false);
	}

	/// <summary>
	/// Sets the playback pitch of a clip in play; 1 is normal.
	/// </summary>
	public void SetPitch(string clipName, float pitch)
	{
		PlayingAudioEventClip clip;
		if (playing.TryGetValue(clipName, out clip) && clip.source != null)
			clip.source.pitch = pitch;
	}

	/// <summary>
	/// The clip in play under that name. A clip not yet in play is started silent, so that the
	/// caller can raise it with SetVolume. Null for a name that is not in the clips list.
	/// </summary>
	public PlayingAudioEventClip GetClip(string clipName)
	{
		return StartClip(clipName, 0.0f);
	}

	/// <summary>
	/// Stops the clip and lets its source go. Handles still held answer but change nothing.
	/// </summary>
	public void RemoveClip(string clipName)
	{
		PlayingAudioEventClip clip;
		if (!playing.TryGetValue(clipName, out clip))
			return;

		playing.Remove(clipName);
		clip.fading = false;

		if (clip.source != null)
		{
			clip.source.Stop();
			Destroy(clip.source.gameObject);
		}
		clip.source = null;
	}

	/// <summary>
	/// The clip in play under that name, or the clip started at the given level when it is not in
	/// play. A clip whose source has stopped is started again.
	/// </summary>
	private PlayingAudioEventClip StartClip(string clipName, float volume)
	{
		PlayingAudioEventClip clip;
		if (playing.TryGetValue(clipName, out clip))
		{
			if (clip.source != null && !clip.source.isPlaying)
				clip.source.Play();
			return clip;
		}

		AudioClip audioClip = clips.Find(c => c != null && c.name == clipName);
		if (audioClip == null)
		{
			Debug.Log("AudioEventManager: no clip named '" + clipName + "'");
			return null;
		}

		GameObject holder = new GameObject("Audio event " + clipName);
		holder.transform.parent = transform;
		holder.transform.localPosition = Vector3.zero;

		AudioSource source = holder.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.panLevel = 0.0f;
		source.clip = audioClip;
		// Ambience beds and music cues alike loop.
		source.loop = true;

		clip = new PlayingAudioEventClip(clipName, source, volume);
		playing[clipName] = clip;

		source.Play();

		return clip;
	}

	private List<string> ClipsInPlayExcept(List<string> exceptions)
	{
		List<string> names = new List<string>();
		foreach (string clipName in playing.Keys)
		{
			if (exceptions == null || !exceptions.Contains(clipName))
				names.Add(clipName);
		}
		return names;
	}
}
