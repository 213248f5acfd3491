using UnityEngine;
using System.Collections.Generic;

/*
 * Plays a random sniff sound while the dogs sniff in Phil Morton's Van
 */

[RequireComponent(typeof(AudioSource))]
public class PhilMortonsVanDogSniffSound : MonoBehaviour {

	public List<AudioClip> sniffSounds;

	// Use this for initialization
	void Start () {
		EventManager.AddEventListener("hound-sniff", OnPlaySniffSound);
	}

	private void OnPlaySniffSound() {
		// The upper bound of Random.Range for ints is exclusive, so any clip can be picked; an
		// empty list throws.
		audio.clip = this.sniffSounds[Random.Range(0, this.sniffSounds.Count)];
		audio.Play();
	}
}
