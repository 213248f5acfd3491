/*
 * Starts the looping highway background clip at the configured volume when the scene starts.
 */
using UnityEngine;

public class HighwayAirplaneSounds : MonoBehaviour {
	public AudioClip highwayBackgroundSound;
	public float highwayVolume = 0.5f;
	
	void Start() {
		AudioManager.PlayClip(highwayBackgroundSound, true, highwayVolume);
	}
}
