using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class JunebugMusicClipEvent {
	
	public float time;
	public string name;
	
}

[Serializable]
public class JunebugMusicClipDanceCue {
	public float time;
	public JunebugDanceName dance;
	/// <summary>
	/// -1 means keep the dance clip's current playhead rather than jumping.
	/// </summary>
	public float danceStartTime = -1;
	
	/// <summary>
	/// Order must match the JunebugDanceName values, because the enum is cast to an index here.
	/// </summary>
	string[] danceStrings = {
		"Idle1",
		"Idle2",
		"Move1",
		"Move2",
		"Move3",
		"Move4",
		"Move5",
		"Move6"
	};
	
	public void Dance() {
		BarPerformance.main.SetJunebugDance(danceStrings[(int) dance], danceStartTime);
	}
}

[Serializable]
public class JunebugMusicClip {
	
	public string name;
	public AudioClip clip;
	public List<JunebugMusicClipEvent> clipEvents;
	public List<JunebugMusicClipDanceCue> danceCues;
	public string endingEvent = string.Empty;
	public float length = -1;
	public bool hasLyrics;
	public bool getsReplaced;

	/*
	 * Method to return the actual length of the clip in seconds, either the length of the AudioClip data or a custom one from the component in Unity Inspector
	 *
	 * @param   N/A
	 * @returns      float representing the length of the music clip in seconds as time elapsed from beginning to end
	 */
	public float GetLength() {
		// A length of -1 means use the audio clip's own length; e.g. a 40-second clip with length
		// 32 is treated as 32 seconds.
		return this.length == -1 ? this.clip.length : this.length;
	}
	
}

[Serializable]
public class JunebugMusicEvent {
	
	public JunebugMusicClip music;
	public List<JunebugMusicClipEvent> clipEvents;
	public List<JunebugMusicClipDanceCue> danceCues;
	public string lyricsEntryName = string.Empty;
	
	/// <summary>
	/// Copies the clip's event and cue lists rather than sharing them, and names lyrics after the
	/// clip.
	/// </summary>
	public JunebugMusicEvent(JunebugMusicClip music) {
		this.music = music;
		this.clipEvents = music.clipEvents == null ? null : new List<JunebugMusicClipEvent>(music.clipEvents);
		this.danceCues = music.danceCues == null ? null : new List<JunebugMusicClipDanceCue>(music.danceCues);
		this.lyricsEntryName = music.name;
	}
	
}

public class JunebugMusicLyricWord {

	public string word;
	public float startTime;
	public float endTime;

	public JunebugMusicLyricWord(string word, float startTime, float endTime) {
		this.word = word;
		this.startTime = startTime;
		this.endTime = endTime;
	}

}
