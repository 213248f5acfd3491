using UnityEngine;
using System.Collections;

/// <summary>
/// Sound helpers run as coroutines.
/// </summary>
public static class SoundUtils
{
	/// <summary>
	/// Sets the source's volume to "from" at once, then moves it linearly to "to" over duration
	/// seconds of game time, ending exactly on "to". Stops early if the source is destroyed.
	/// </summary>
	public static IEnumerator FadeAudioSource(AudioSource source, float from, float to, float duration)
	{
		float elapsed = 0;
		while (elapsed < duration) {
			if (source == null) yield break;
			source.volume = Mathf.Lerp(from, to, elapsed / duration);
			yield return null;
			elapsed += Time.deltaTime;
		}
		if (source != null) {
			source.volume = to;
		}
	}
}
