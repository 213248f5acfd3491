using UnityEngine;

/// <summary>
/// One named clip of the AudioEventManager while it is in play: its own looping source and its
/// level, volume, from 0 to 1, which is the source volume. The manager moves the level towards a
/// fade target at a rate per second each frame; SetVolume sets it at once and ends a running fade.
/// After the clip is removed from the manager, the handle still answers but changes nothing.
/// </summary>
public class PlayingAudioEventClip
{
	internal string name;
	internal AudioSource source;

	// The running fade: where the level is heading, at how much per second, and whether the clip
	// is removed when the fade ends in silence.
	internal bool fading;
	internal float target;
	internal float speed;
	internal bool destroyWhenSilent;

	private float level;

	internal PlayingAudioEventClip(string name, AudioSource source, float volume)
	{
		this.name = name;
		this.source = source;
		level = Mathf.Clamp01(volume);
		Apply();
	}

	/// <summary>
	/// The clip's current level, 0 to 1.
	/// </summary>
	public float volume
	{
		get
		{
			return level;
		}
	}

	public void SetVolume(float volume)
	{
		fading = false;
		level = Mathf.Clamp01(volume);
		Apply();
	}

	internal void FadeTowards(float target, float speed, bool destroyWhenSilent)
	{
		fading = true;
		this.target = Mathf.Clamp01(target);
		this.speed = speed;
		this.destroyWhenSilent = destroyWhenSilent;
	}

	/// <summary>
	/// Advances a running fade by one frame; true when it has just ended in silence and the clip
	/// is to be removed.
	/// </summary>
	internal bool Step(float deltaTime)
	{
		if (!fading)
			return false;

		level = Mathf.MoveTowards(level, target, speed * deltaTime);
		Apply();

		if (level != target)
			return false;

		fading = false;
		return destroyWhenSilent && level <= 0.0f;
	}

	private void Apply()
	{
		if (source != null)
			source.volume = level;
	}
}
