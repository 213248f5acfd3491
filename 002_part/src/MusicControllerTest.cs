/*
 * Sequences a song in chunks over two alternating AudioSources, with "hats" as the repeating base.
 * Each play-break, play-kick or play-dubstep event queues its chunk followed by hats, so the song
 * returns to hats and loops it until something else is queued. Update schedules each next chunk
 * one second before its start, after firing the outgoing chunk's ending event, and Start launches
 * a test conversation one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicControllerTest : MonoBehaviour {
	public List<MusicChunk> chunks;
	public TextAsset testConversation;
	
	private Queue<MusicChunk> queuedChunks;
	private MusicChunk queuedChunk;
	private MusicChunk lastPlayedChunk;
	private AudioSource[] sources = new AudioSource[2];
	private bool running = false;
	private int flip;
	private double nextAudioEventTime;
	
	void Start () {
		queuedChunks = new Queue<MusicChunk>();
		sources = GetComponents<AudioSource>();
		EventManager.AddEventListener("start-song", () => {
			PlayChunk(GetChunkByName("hats"));
		});
		
		EventManager.AddEventListener("play-break", () => {
			QueueChunkByName("break");
			QueueChunkByName("hats");
		});
		
		EventManager.AddEventListener("play-kick", () => {
			QueueChunkByName("kick");
			QueueChunkByName("hats");
		});
		
		EventManager.AddEventListener("play-dubstep", () => {
			QueueChunkByName("dubstep");
			QueueChunkByName("hats");
		});
		
		StartCoroutine(TimeUtils.DelayOneFrame(() => {
			DialogManager.LoadAndStartConversation(testConversation, new Vector3(0.5f, 0.5f, 0.0f), 0, true, true);
		}));
	}
	
	void Update() {
		if (!running) return;
		
		
		// Goes positive within one second of the next boundary, e.g. dspTime 20.5 with boundary
		// 21.2 gives 0.3.
		var delta = AudioSettings.dspTime + 1.0f - nextAudioEventTime;
		
		if (delta > 0.0d) {
			// Fired before the next chunk is chosen, so anything its listeners queue during the
			// call plays next.
			if (lastPlayedChunk != null && lastPlayedChunk.endingEvent != string.Empty) {
				EventManager.TriggerEvent(lastPlayedChunk.endingEvent);
			}
			
			PlayNextChunk();
		}
	}
	
	/// <summary>
	/// An unknown name queues null, since Find returns null when nothing matches.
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
	/// Sets running so Update starts scheduling, and plays on the current source one second ahead;
	/// e.g. dspTime 3.0 and length 6 put the next boundary at 10.0.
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
	/// Dequeues if possible, otherwise repeats the last chunk; the other source takes the clip so
	/// the two overlap cleanly, and the boundary advances by exactly the chunk length.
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
	
	MusicChunk GetChunkByName(string name) {
		return chunks.Find(c => c.name == name);
	}
}
