using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The scene's sound manager. Scene sound scripts start clips through PlayClip, which plays each
/// one on an AudioSource of its own, on a child of this object, and hands back a PlayingSound; other
/// sources join through RegisterSound. Sounds carry tags, and the tag fades fade every registered
/// sound with that tag at once. One-shot clips started here are removed once they have played out.
///
/// It also looks after what is heard as a whole: AudioListener.volume is the listener fade level
/// (FadeInListener / FadeOutListener, run around scene changes) times the player's volume setting,
/// GameSettings.volume, which the pause menu changes. The listener follows
/// audioListenerTargetTransform when that is set.
///
/// PlayClip and RegisterSound create a manager when a scene has none, so a scene's sound scripts
/// always get a working sound back; the tag fades and StopSound need none.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager main;

	/// <summary>
	/// The scene's listener. Left empty, the first AudioListener in the scene is used, and without
	/// one a listener is added to this object.
	/// </summary>
	public AudioListener audioListener;

	/// <summary>
	/// When set, the listener is moved to this transform's position every frame.
	/// </summary>
	public Transform audioListenerTargetTransform;

	// Played for clickable text.
	public AudioClip clickSound;
	public float clickVolume = 1.0f;
	public AudioClip hoverSound;
	public float hoverVolume = 1.0f;

	private List<PlayingSound> sounds = new List<PlayingSound>();

	// The listener fade, from 0 (silent) to 1 (full). Kept across scenes like AudioListener.volume
	// itself, so a scene faded out stays silent until the next scene fades it in.
	private static float listenerFade = 1.0f;
	private static int listenerFadeNumber;

	public void Awake()
	{
		if (main == null)
		{
			main = this;
		}
	}

	public void Start()
	{
		if (audioListener == null)
		{
			audioListener = FindListener();
		}

		if (audioListener == null)
		{
			audioListener = gameObject.AddComponent<AudioListener>();
		}

		ApplyListenerVolume();
	}

	public void Update()
	{
		// Drops sounds whose source has gone, and one-shots started here that have played out.
		for (int i = sounds.Count - 1; i >= 0; i--)
		{
			PlayingSound sound = sounds[i];

			if (sound.source == null)
			{
				sounds.RemoveAt(i);
			}
			else if (sound.owned && !sound.source.loop && !sound.stopped && !sound.source.isPlaying)
			{
				sounds.RemoveAt(i);
				Destroy(sound.source.gameObject);
			}
		}
	}

	public void LateUpdate()
	{
		if (audioListener == null)
		{
			audioListener = FindListener();
		}

		if (audioListener != null && audioListenerTargetTransform != null)
		{
			audioListener.transform.position = audioListenerTargetTransform.position;
		}

		// Every frame, so a change made in the pause menu is heard at once.
		ApplyListenerVolume();
	}

	public void OnDestroy()
	{
		if (main == this)
		{
			main = null;
		}
	}

	public void PlayClickSound()
	{
		if (clickSound != null)
		{
			PlayClip(clickSound, false, clickVolume);
		}
	}

	public void PlayHoverSound()
	{
		if (hoverSound != null)
		{
			PlayClip(hoverSound, false, hoverVolume);
		}
	}

	/// <summary>
	/// Plays the clip from its start on a new, non-positional source and returns its handle, with
	/// baseVolume set to volume. A looping sound plays until StopSound or the end of the scene; a
	/// one-shot is removed once it has played out (its handle then reads volume 0).
	/// </summary>
	public static PlayingSound PlayClip(AudioClip clip, bool loop, float volume = 1.0f)
	{
		AudioManager manager = GetOrCreate();

		GameObject holder = new GameObject(clip != null ? "Sound " + clip.name : "Sound");
		holder.transform.parent = manager.transform;
		holder.transform.localPosition = Vector3.zero;

		AudioSource source = holder.AddComponent<AudioSource>();
		source.playOnAwake = false;
		// Heard the same wherever the listener is.
		source.panLevel = 0.0f;
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;

		PlayingSound sound = new PlayingSound(source, volume);
		sound.owned = true;
		manager.sounds.Add(sound);

		source.Play();

		return sound;
	}

	/// <summary>
	/// Adopts a source the scene already has (it stays where it is and keeps playing as it was),
	/// sets its volume to the given base volume and returns its handle. Registering the same source
	/// again returns the same handle with the new base volume.
	/// </summary>
	public static PlayingSound RegisterSound(AudioSource source, float volume)
	{
		AudioManager manager = GetOrCreate();

		PlayingSound sound = manager.sounds.Find(s => s.source == source);
		if (sound == null)
		{
			sound = new PlayingSound(source, volume);
			manager.sounds.Add(sound);
		}

		sound.baseVolume = volume;
		sound.Volume = volume;

		return sound;
	}

	/// <summary>
	/// Stops the sound and lets it go: a source started by PlayClip is removed, an adopted one is
	/// only stopped and forgotten.
	/// </summary>
	public static void StopSound(PlayingSound sound)
	{
		if (sound == null)
			return;

		sound.Stop();

		if (main != null)
		{
			main.sounds.Remove(sound);
		}

		if (sound.owned && sound.source != null)
		{
			Destroy(sound.source.gameObject);
		}
	}

	/// <summary>
	/// Fades every sound tagged tag from its current volume up to its own baseVolume over duration
	/// seconds. With controlPlayback a stopped sound is started first, from silence.
	/// </summary>
	public static void FadeInTag(string tag, float duration, bool controlPlayback = false)
	{
		FadeTag(tag, duration, 1.0f, controlPlayback);
	}

	/// <summary>
	/// Fades every sound tagged tag from its current volume to silence over duration seconds. The
	/// sounds keep playing silently, so FadeInTag brings them back; with controlPlayback they are
	/// stopped once silent.
	/// </summary>
	public static void FadeOutTag(string tag, float duration, bool controlPlayback = false)
	{
		FadeTag(tag, duration, 0.0f, controlPlayback);
	}

	/// <summary>
	/// Fades every sound tagged tag to target times its own baseVolume (1 is the fade-in level, 0 is
	/// silence) over duration seconds. controlPlayback as for FadeInTag and FadeOutTag.
	/// </summary>
	public static void FadeTagToTarget(string tag, float duration, float target, bool controlPlayback)
	{
		FadeTag(tag, duration, target, controlPlayback);
	}

	/// <summary>
	/// Raises the listener fade from where it is to full over duration seconds of game time (0 is
	/// at once). Run with StartCoroutine; a later listener fade takes over from this one.
	/// </summary>
	public static IEnumerator FadeInListener(float duration)
	{
		return FadeListener(1.0f, duration);
	}

	/// <summary>
	/// Lowers the listener fade from where it is to silence over duration seconds of game time.
	/// </summary>
	public static IEnumerator FadeOutListener(float duration)
	{
		return FadeListener(0.0f, duration);
	}

	private static IEnumerator FadeListener(float target, float duration)
	{
		int number = ++listenerFadeNumber;
		float from = listenerFade;
		float elapsed = 0.0f;

		while (elapsed < duration)
		{
			yield return null;

			if (number != listenerFadeNumber)
				yield break;

			elapsed += Time.deltaTime;
			listenerFade = Mathf.Lerp(from, target, elapsed / duration);
			ApplyListenerVolume();
		}

		listenerFade = target;
		ApplyListenerVolume();
	}

	private static void ApplyListenerVolume()
	{
		AudioListener.volume = listenerFade * Mathf.Clamp01(GameSettings.main.volume);
	}

	private static void FadeTag(string tag, float duration, float target, bool controlPlayback)
	{
		if (main == null)
			return;

		foreach (PlayingSound sound in main.sounds.ToArray())
		{
			if (sound.source != null && sound.tags.Contains(tag))
			{
				main.StartCoroutine(sound.Fade(duration, target * sound.baseVolume, controlPlayback));
			}
		}
	}

	private static AudioManager GetOrCreate()
	{
		if (main == null)
		{
			// Awake runs at once and makes the new manager main.
			new GameObject("AudioManager").AddComponent<AudioManager>();
		}

		return main;
	}

	private static AudioListener FindListener()
	{
		foreach (Object o in FindObjectsOfType(typeof(AudioListener)))
		{
			AudioListener listener = (AudioListener) o;
			if (listener.enabled && listener.gameObject.activeInHierarchy)
			{
				return listener;
			}
		}

		return null;
	}
}
