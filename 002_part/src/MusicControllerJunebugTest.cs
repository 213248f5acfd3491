/*
 * Plays a song as back-to-back chunks, alternating between two AudioSources with PlayScheduled so
 * each chunk starts exactly where the previous one ends. Event listeners queue chunks, and
 * "start-song" begins playback with the hold chunk. Update looks one second ahead of the next
 * boundary, fires the ending chunk's event, then schedules the next queued chunk, or repeats the
 * last one if the queue is empty. Start also launches a test conversation one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MusicChunk {
	public AudioClip clip;
	public string name;
	public float length;
	public string endingEvent = string.Empty;
}

public class MusicControllerJunebugTest : MonoBehaviour {
	public List<MusicChunk> chunks;
	public TextAsset testConversation;
	public AudioSource vocalSource;
	
	private Queue<MusicChunk> queuedChunks;
	private MusicChunk queuedChunk;
	private MusicChunk lastPlayedChunk;
	/// <summary>
	/// Replaced in Start by the AudioSource components on this object; flip indexes 0 and 1, so at
	/// least two are needed.
	/// </summary>
	private AudioSource[] sources = new AudioSource[2];
	private bool running = false;
	private int flip;
	private double nextAudioEventTime;
	
	void Start () {
		queuedChunks = new Queue<MusicChunk>();
		sources = GetComponents<AudioSource>();
		EventManager.AddEventListener("start-song", () => {
			PlayChunk(GetChunkByName("hold"));
		});
		
		for (int verse = 1; verse <= 3; ++verse) {
			// Copied so each listener captures its own verse; the three idx names per verse all
			// queue the same verse, chorus and hold.
			var verseNumber = verse;
			for (int idx = 1; idx <= 3; ++idx) {
				var eventName = "play-verse-" + verse + "-" + idx;
				EventManager.AddEventListener(eventName, () => {
					QueueChunkByName("verse-" + verseNumber);
					QueueChunkByName("chorus-" + verseNumber);
					QueueChunkByName("hold");
				});
			}
		}
		
		StartCoroutine(TimeUtils.DelayOneFrame(() => {
			DialogManager.LoadAndStartConversation(testConversation, new Vector3(0.5f, 0.5f, 0.0f), 0, true, true);
		}));
	}
	
	void Update() {
		if (!running) return;
		
		
		// Positive once the boundary is less than one second away, e.g. dspTime 10.2 and next
		// event 11.0 give 0.2, leaving a second's lead for the scheduled start.
		var delta = AudioSettings.dspTime + 1.0f - nextAudioEventTime;
		
		if (delta > 0.0d) {
			// Triggered before PlayNextChunk, so chunks its listeners queue during the call are
			// the ones scheduled at this boundary.
			if (lastPlayedChunk != null && lastPlayedChunk.endingEvent != string.Empty) {
				EventManager.TriggerEvent(lastPlayedChunk.endingEvent);
			}
			
			PlayNextChunk();
		}
	}
	
	/// <summary>
	/// An unknown name makes Find return null, which is queued as is.
	/// </summary>
	public void QueueChunkByName(string name) {
		Debug.Log("queued " + name);
		var chunk = GetChunkByName(name);
		queuedChunks.Enqueue(chunk);
	}
	
	public void PlayChunkByName(string name) {
		PlayChunk(GetChunkByName(name));
	}
	
	/// <summary>
	/// Starts playback fresh on the current source one second from now; e.g. dspTime 5.0 and length
	/// 8 give a start at 6.0 and the next boundary at 14.0.
	/// </summary>
	public void PlayChunk(MusicChunk chunk) {
		Debug.Log ("playing " + chunk.name);
		running = true;
		
		sources[flip].clip = chunk.clip;
		sources[flip].PlayScheduled (AudioSettings.dspTime + 1.0f);
		lastPlayedChunk = chunk;
		nextAudioEventTime = AudioSettings.dspTime + 1.0f + chunk.length;
	}
	
	/// <summary>
	/// Queued chunks take priority, otherwise the last chunk loops; switching sources lets the new
	/// clip start while the old one is still sounding, and adding the length keeps boundaries
	/// gap-free, e.g. 14.0 plus 4 gives 18.0.
	/// </summary>
	void PlayNextChunk() {
		Debug.Log("Play next chunk");
		MusicChunk nextChunk = null;
		
		if (queuedChunks.Count > 0) {
			nextChunk = queuedChunks.Dequeue();
		}
		else {
			nextChunk = lastPlayedChunk;
		}
		
		flip = 1 - flip;
		sources[flip].clip = nextChunk.clip;
		sources[flip].PlayScheduled(nextAudioEventTime);
		
		lastPlayedChunk = nextChunk;
		nextAudioEventTime += nextChunk.length;
	}
	
	/// <summary>
	/// Returns the first chunk with that name, or null if none matches.
	/// </summary>
	MusicChunk GetChunkByName(string name) {
		return chunks.Find(c => c.name == name);
	}
}
