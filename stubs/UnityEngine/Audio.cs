// Part of the headless stand-in for the Unity engine (UnityEngine.dll): audio clips, sources,
// the listener, filters and the DSP clock. No sound is made; sources keep their play state and
// time and advance on the audio clock (unscaled time, as real audio ignores Time.timeScale).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// For hosts and tests: the stand-in has no audio assets, so a clip is a name and a length.
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; set; }
	}

	public static class AudioSettings
	{
		// The DSP clock: seconds since the engine started, not slowed or stopped by Time.timeScale.
		public static double dspTime { get { return (double)Time.unscaledTime; } }
	}

	public class AudioSource : Behaviour
	{
		private AudioClip clipValue;
		private bool playing;
		private bool scheduled;
		private double scheduledStart;
		private float timeValue;
		private float volumeValue = 1f;
		private double lastClock;
		private List<float> oneShotsLeft = new List<float>();
		internal bool destroyWhenDone;

		public bool loop;
		public bool mute;
		public float panLevel = 1f;
		public float pitch = 1f;
		public bool playOnAwake = true;

		public AudioClip clip
		{
			get { return clipValue; }
			set { clipValue = value; }
		}

		public bool isPlaying { get { return playing || scheduled || oneShotsLeft.Count > 0; } }

		// True while the source is actually sounding (not only scheduled).
		internal bool sounding { get { return playing || oneShotsLeft.Count > 0; } }

		public float time
		{
			get { return timeValue; }
			set
			{
				float max = clipValue != null ? clipValue.length : 0f;
				timeValue = Mathf.Clamp(value, 0f, max);
			}
		}

		public float volume
		{
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		public void Play()
		{
			scheduled = false;
			if (clipValue == null) return;
			playing = true;
			timeValue = 0f;
			lastClock = AudioSettings.dspTime;
		}

		public void PlayScheduled(double time)
		{
			if (clipValue == null) return;
			playing = false;
			scheduled = true;
			scheduledStart = time;
			timeValue = 0f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			if (oneShotsLeft.Count == 0 && !playing) lastClock = AudioSettings.dspTime;
			oneShotsLeft.Add(clip.length);
		}

		public void Stop()
		{
			playing = false;
			scheduled = false;
			timeValue = 0f;
			oneShotsLeft.Clear();
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.destroyWhenDone = true;
			source.Play();
		}

		// Unity plays a playOnAwake source when it becomes active.
		private void OnEnable()
		{
			if (playOnAwake && clipValue != null && !isPlaying) Play();
		}

		private void Update()
		{
			double now = AudioSettings.dspTime;
			float dt = (float)(now - lastClock);
			lastClock = now;

			if (scheduled && now >= scheduledStart)
			{
				scheduled = false;
				playing = true;
				timeValue = (float)(now - scheduledStart) * pitch;
				dt = 0f;
			}

			for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
			{
				oneShotsLeft[i] -= dt * Mathf.Abs(pitch);
				if (oneShotsLeft[i] <= 0f) oneShotsLeft.RemoveAt(i);
			}

			if (playing && clipValue != null)
			{
				timeValue += dt * pitch;
				float len = clipValue.length;
				if (timeValue >= len || timeValue < 0f)
				{
					if (loop && len > 0f) timeValue = Mathf.Repeat(timeValue, len);
					else
					{
						playing = false;
						timeValue = 0f;
					}
				}
			}
			else if (playing) playing = false;

			if (destroyWhenDone && !isPlaying) Object.Destroy(gameObject);
		}

		internal override void AfterClone()
		{
			oneShotsLeft = new List<float>(oneShotsLeft);
		}
	}

	public class AudioListener : Behaviour
	{
		private static float volumeValue = 1f;

		public static float volume
		{
			get { return volumeValue; }
			set { volumeValue = value; }
		}

		// There is no real mix. Each sample k of the n requested is
		//   A * sin(2*pi*k/n),  A = AudioListener.volume * sum of the volumes of the sounding,
		// unmuted, enabled AudioSources on active GameObjects; so the output is loud exactly when
		// the game is playing something, and repeats from run to run. The channel is ignored.
		public static void GetOutputData(float[] samples, int channel)
		{
			if (samples == null) return;
			float amp = 0f;
			foreach (var o in Object.FindObjectsOfType(typeof(AudioSource)))
			{
				var s = o as AudioSource;
				if (s == null || !s.enabled || !s.gameObject.activeInHierarchy) continue;
				if (s.mute || !s.sounding) continue;
				amp += s.volume;
			}
			amp *= volumeValue;
			int n = samples.Length;
			for (int k = 0; k < n; k++)
				samples[k] = amp * Mathf.Sin(2f * Mathf.PI * k / n);
		}
	}

	public class AudioHighPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
		public float lowpassResonaceQ = 1f; // sic: Unity's own spelling
	}

	public class AudioReverbFilter : Behaviour
	{
		public float dryLevel = 0f;
		public float reverbLevel = -10000f;
	}

	public class AudioReverbZone : Behaviour
	{
		public float decayTime = 1.49f;
		public float reverbDelay = 0.011f;
		public int room = -1000;
	}
}
