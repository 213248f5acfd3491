/*
 * Keeps one audio source playing, with its volume moving toward targetVolume × inspector volume ×
 * the tuner's master volume.
 */
using UnityEngine;

public class OverworldRadioStation : MonoBehaviour { 
	public bool seekable = true;

	public float frequency;
	public float bandwidth;
	public float targetVolume;
	public bool magic;
	
	public string condition = string.Empty;
	
	private float baseVolume;
	
	private void Awake () {
		baseVolume = audio.volume;
		// The inspector volume is saved and zeroed, so playback fades in; at 16 per second, going
		// from 0 to 1 takes 1/16 s.
		audio.volume = 0;
	}

	private void Start() {
		audio.Play();
	}

	private void Update () {
		audio.volume = Mathf.MoveTowards(audio.volume, targetVolume * baseVolume * OverworldRadioTuner.main.radioMasterVolume, Time.deltaTime * 16f);
	}
}
