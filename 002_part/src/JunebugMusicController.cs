/*
 * Plays an interactive song on a pair of AudioSources scheduled on the DSP clock. Game events
 * queue clips, and Update schedules the next one (or repeats the last) before the current one
 * ends, switching sources so the clips join without a gap. A delayed callback then makes that clip
 * current and swaps the lyrics, while Update fires timed cues and highlights words. StartSong has
 * to wait until Start has run, because Start registers the listeners.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

public class JunebugMusicController : MonoBehaviour {
	public static JunebugMusicController main;
	public bool danceAtRandom = true;
	public float verseSwitchEventsExtraDelay = -1;
	public List<JunebugMusicClip> musicClips;
	public bool runTestLyricsDisplay;
	public TextAsset lyricsTimingXml;

	/// <summary>
	/// After ten minutes of unbroken replaceable clips, hold-hidden is queued once.
	/// </summary>
	private float secretHoldTimeout = 10 * 60;
	private float audioSchedulingLeadTime = 2.0f;
	private float overlapTime = 0; // overlaps should result in only one verse being audible
	private bool didHoldSecret = false;
	private float holdTimer = 0;

	private Dictionary<string, List<JunebugMusicLyricWord>> lyricsTiming;
	private float audioVolume;
	private float audioTargetVolume;
	private float maxVolume = 1f;
	private LinkedList<JunebugMusicEvent> eventQueue;
	private JunebugMusicEvent queuedMusicEvent;
	private JunebugMusicEvent lastPlayedMusicEvent;
	/// <summary>
	/// Start replaces this array with the object's own AudioSources; flip switches between index 0
	/// and index 1.
	/// </summary>
	private AudioSource[] sources = new AudioSource[2];

	private bool running = false;
	/// <summary>
	/// flip is the source scheduled most recently, while lyricsFlip is the one being heard;
	/// lyricsFlip catches up when the delayed switch runs.
	/// </summary>
	private int flip = 0;
	private int lyricsFlip = 0;
	/// <summary>
	/// DSP time at which the last scheduled clip ends.
	/// </summary>
	private double nextAudioEventTime;
	private bool loopRemaining = true;

	#region Monobehavior

	void Awake () {
		if (!main) {
			main = this;
		}
	}

	void Start() {
		eventQueue = new LinkedList<JunebugMusicEvent>();
		sources = GetComponents<AudioSource>();
		lyricsTiming = new Dictionary<string, List<JunebugMusicLyricWord>>();

		ParseTimingXml();
		SetupSongEvents();

		// The first source's inspector volume becomes the ceiling before every source is set to 0
		// for the fade-in.
		maxVolume = sources[0].volume;

		audioTargetVolume = audioVolume = 0;
		foreach (var source in sources) {
			source.volume = audioVolume;
		}

		if (runTestLyricsDisplay) {
			StartCoroutine(TimeUtils.DelayOneFrame(delegate {
				running = true;
				nextAudioEventTime = AudioSettings.dspTime + audioSchedulingLeadTime;
				PlayEvent(new JunebugMusicEvent(GetMusicClip(GetHoldLoop())));
				EventManager.TriggerEvent("end-intro");
			}));
		}

		DebugManager.main.AddKey(KeyCode.B, delegate {
			EventManager.TriggerEvent("end-song");
		});
	}

	void Update() {
		if (!running) {
			return;
		}

		// For example, at dspTime 10 with next at 11.5, 12 is greater than 11.5, so the next clip
		// is scheduled now.
		if (AudioSettings.dspTime + audioSchedulingLeadTime > nextAudioEventTime) {
			PlayNextEvent();
		}

		// hydrate audio events and dance cues
		if (lastPlayedMusicEvent != null) {
			// Cues are timed against the audible source and removed after the loop rather than
			// inside it, so each fires once per event object.
			if (lastPlayedMusicEvent.clipEvents.Count > 0) {
				List<JunebugMusicClipEvent> ces = new List<JunebugMusicClipEvent>();
				foreach (JunebugMusicClipEvent ce in lastPlayedMusicEvent.clipEvents) {
					if (sources[lyricsFlip].time >= ce.time) {
						EventManager.TriggerEvent(ce.name);
						ces.Add(ce);
					}
				}
				foreach (JunebugMusicClipEvent ce in ces) {
					lastPlayedMusicEvent.clipEvents.Remove(ce);
				}
			}

			if (lastPlayedMusicEvent.danceCues.Count > 0) {
				List<JunebugMusicClipDanceCue> dcs = new List<JunebugMusicClipDanceCue>();
				foreach (var cue in lastPlayedMusicEvent.danceCues) {
					if (sources[lyricsFlip].time >= cue.time) {
						cue.Dance();
						dcs.Add(cue);
					}
				}
				foreach(var cue in dcs) {
					lastPlayedMusicEvent.danceCues.Remove(cue);
				}
			}
		}

		// update lyric presentation
		if (lastPlayedMusicEvent != null && lastPlayedMusicEvent.lyricsEntryName != null && lyricsTiming.ContainsKey(lastPlayedMusicEvent.lyricsEntryName)) {
			// Walking backward finds the latest word that has started. Its elapsed fraction times
			// its length gives the letter index, so at 4.5 s a five-letter word spanning 4.0 to
			// 5.0 gets index 2.
			for (int i = lyricsTiming[lastPlayedMusicEvent.lyricsEntryName].Count - 1; i >= 0;  i--) {
				var jmlw = lyricsTiming[lastPlayedMusicEvent.lyricsEntryName][i];
				if (sources[lyricsFlip].time >= jmlw.startTime) {
					float wordTimeOffset = (sources[lyricsFlip].time - jmlw.startTime) / (jmlw.endTime - jmlw.startTime);
					int index = Mathf.FloorToInt(wordTimeOffset*jmlw.word.Length);
					JunebugLyricsPresentation.main.HighlightWord(i, index);
					break;
				}
			}
		}

		// update volume
		audioVolume = Mathf.MoveTowards(audioVolume, audioTargetVolume, Time.deltaTime * 0.125f);
		foreach (var source in sources) {
			source.volume = audioVolume;
		}

		if (!didHoldSecret) {
			if (lastPlayedMusicEvent.music.getsReplaced) {
				holdTimer += Time.deltaTime;
			} else {
				holdTimer = 0;
			}
			if (holdTimer >= secretHoldTimeout) {
				QueueMusicEvent("hold-hidden");
				didHoldSecret = true;
			}
		}
	}

	#endregion

	#region Private Interface

	private void ParseTimingXml() {
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(lyricsTimingXml.text);
		var rootNode = xmlDoc.DocumentElement;

		var verseNodes = rootNode.SelectNodes("verse");
		foreach (XmlNode node in verseNodes) {
			string verseName = node.Attributes["name"].Value;
			lyricsTiming[verseName] = new List<JunebugMusicLyricWord>();
			var wordNodes = node.SelectNodes("word");
			foreach (XmlNode wordNode in wordNodes) {
				// Convert.ToSingle parses with the invariant culture, as the times are written with a point.
				lyricsTiming[verseName].Add(new JunebugMusicLyricWord(wordNode.Attributes["word"].Value, Convert.ToSingle(wordNode.Attributes["start"].Value, System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(wordNode.Attributes["end"].Value, System.Globalization.CultureInfo.InvariantCulture)));
			}
		}
	}

	private void SetupSongEvents() {
		EventManager.AddEventListener("start-song", delegate {
			audioTargetVolume = maxVolume;

			PlayEvent(new JunebugMusicEvent(GetMusicClip("intro")));
			QueueMusicEvent(GetHoldLoop());

			AudioEventManager.main.FadeOut("neon-signs", 1.0f/24.0f);
			AudioEventManager.main.FadeOut("bar-room-tone", 1.0f/24.0f);
		});

		EventManager.AddEventListener("end-song", delegate {
			// Clearing running stops all scheduling and every later step of Update. The ceiling
			// lowers now, and the rest waits for the 35 passed to TimeUtils.Delay.
			loopRemaining = false;
			running = false;
			BarCeiling.main.Lower();

			StartCoroutine(TimeUtils.Delay(delegate {
				audioTargetVolume = 0;
				GameStateManager.main.SetGameVar("lower-depths-heard-song", true, true);
				EventManager.TriggerEvent("enable-cursor");
				EventManager.TriggerEvent("set-all-actors-dirty");
				BarBlocking.main.PartyStands();

				AudioEventManager.main.FadeIn("neon-signs", 1.0f/8.0f);
				AudioEventManager.main.FadeIn("bar-room-tone", 1.0f/8.0f);
			}, 35));
		});

		EventManager.AddEventListener("end-intro", delegate {
			JunebugLyricsPresentation.main.DisplayVerseOptions("verse-1");
		});

		for (int i = 1; i <= 3; i++) {
			for (int j = 1; j <= 3; j++) {
				var key = string.Format("play-verse-{0}-{1}", i, j);
				// These copies bind each listener to its own verse and option, not to the final
				// values of the loop.
				int _localVerse = i;
				int _localVerseOption = j;
				EventManager.AddEventListener(key, delegate {
					var verseKey = string.Format("verse-{0}-{1}", _localVerse, _localVerseOption);
					var chorusKey = string.Format("chorus-{0}", _localVerse);
					// For example, play-verse-2-3 queues verse-2-3, chorus-2 and a hold, and
					// records option 3 in lower-depths-song-verse-2; verse 3 gets no hold.
					QueueMusicEvent(verseKey);
					QueueMusicEvent(chorusKey);
					if (_localVerse != 3) {
						QueueMusicEvent(GetHoldLoop());
					}
					GameStateManager.main.SetGameVar("lower-depths-song-verse-"+_localVerse, _localVerseOption, true);
				});
			}
		}

		EventManager.AddEventListener("end-verse", delegate {
			StartCoroutine(JunebugLyricsPresentation.main.AnimateClearVerse());
		});

		EventManager.AddEventListener("end-chorus-1", delegate {
			QueueMusicEvent(GetHoldLoop());
			JunebugLyricsPresentation.main.DisplayVerseOptions("verse-2");
		});

		EventManager.AddEventListener("end-chorus-2", delegate {
			QueueMusicEvent(GetHoldLoop());
			JunebugLyricsPresentation.main.DisplayVerseOptions("verse-3");
		});

		EventManager.AddEventListener("sing-bridge", delegate {
			JunebugLyricsPresentation.main.SetVerse("chorus-3-bridge");
			lastPlayedMusicEvent.lyricsEntryName = "chorus-3-bridge";
		});

		EventManager.AddEventListener("intro-full-instrumentation", delegate {
			if (danceAtRandom) {
				BarPerformance.main.SetJunebugDance("Move2");
			}
		});
	}

	private void QueueMusicEvent(string musicName) {
		var clip = GetMusicClip(musicName);
		var evt = new JunebugMusicEvent(clip);
		// A replaceable clip still waiting at the tail gives way to the new one, so a pending hold
		// after the intro is dropped when a verse is chosen.
		if (eventQueue.Count > 0 && eventQueue.Last.Value.music.getsReplaced) {
			eventQueue.RemoveLast();
		}
		eventQueue.AddLast(evt);
	}

	private void PlayEvent (JunebugMusicEvent musicEvent) {
		running = true;
		sources[flip].clip = musicEvent.music.clip;
		// Uses the current source without switching and starts a new chain that ends one clip
		// length after the scheduled start.
		sources[flip].PlayScheduled(AudioSettings.dspTime + audioSchedulingLeadTime - overlapTime);
		lastPlayedMusicEvent = musicEvent;
		nextAudioEventTime = AudioSettings.dspTime + audioSchedulingLeadTime + musicEvent.music.GetLength();
	}

	private void PlayNextEvent () {
		// This is the time left in the current clip plus the extra delay: a 16 s clip at 14.1 s
		// with the default -1 gives 0.9 s.
		float delayToNextClip = lastPlayedMusicEvent.music.GetLength() - sources[flip].time + verseSwitchEventsExtraDelay;

		JunebugMusicEvent nextEvent;
		if (eventQueue.Count > 0) {
			nextEvent = eventQueue.First.Value;
			eventQueue.RemoveFirst();
		} else if (loopRemaining) {
			nextEvent = lastPlayedMusicEvent;
		} else {
			// Nothing is scheduled and nextAudioEventTime stays the same, so Update calls this
			// again every frame.
			return;
		}

		flip = 1 - flip;
		// The other source is loaded while muted, unmuted one frame later, and set to start
		// exactly as the chain ends.
		sources[flip].mute = true;
		sources[flip].clip = nextEvent.music.clip;
		StartCoroutine(TimeUtils.DelayOneFrame(delegate {
			sources[flip].mute = false;
		}));
		sources[flip].PlayScheduled(nextAudioEventTime - overlapTime);

		if (danceAtRandom) {
			if (nextEvent.music.name.StartsWith("hold")) {
				BarPerformance.main.SetJunebugDance("Idle2");
			} else if (nextEvent.music.name == "outro") {
				BarPerformance.main.SetJunebugDance("Idle1");
			} else {
				// The int upper bound is exclusive, so this picks Move1 through Move5.
				BarPerformance.main.SetJunebugDance("Move" + UnityEngine.Random.Range(1, 6));
			}
		}

		StartCoroutine(TimeUtils.Delay(delegate {
			// The old clip's ending event fires before the switch, so its listeners still see the
			// previous event.
			if (lastPlayedMusicEvent != null && lastPlayedMusicEvent.music.endingEvent != String.Empty) {
				EventManager.TriggerEvent(lastPlayedMusicEvent.music.endingEvent);
			}
			lastPlayedMusicEvent = nextEvent;
			lyricsFlip = flip;
			if (nextEvent.music.hasLyrics) {
				JunebugLyricsPresentation.main.SetVerse(nextEvent.lyricsEntryName);
			}
		}, delayToNextClip));

		nextAudioEventTime += nextEvent.music.GetLength();
	}

	private JunebugMusicClip GetMusicClip(string name) {
		return musicClips.Find(c => c.name == name);
	}

	#endregion

	#region Public Interface

	public void StartSong () {
		EventManager.TriggerEvent("disable-cursor");
		running = true;
		nextAudioEventTime = AudioSettings.dspTime + audioSchedulingLeadTime;
		EventManager.TriggerEvent("start-song");
	}

	public void StartSongTest () {
		PlayEvent(new JunebugMusicEvent(GetMusicClip("chorus-1")));
		JunebugLyricsPresentation.main.SetVerse("chorus-1");
	}

	private string GetHoldLoop () {
		// Gives hold-1, hold-2 or hold-3.
		string hold = "hold" + "-" + UnityEngine.Random.Range(1, 4);
		return hold;
	}
	#endregion
}
