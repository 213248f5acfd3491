/*
 * Records the visit in game state, loops ambience at 0.25 volume, and loops a suspense track that
 * starts at 0.05 and fades in.
 */
using UnityEngine;

public class HardTimesWreck : MonoBehaviour {
	public AudioClip ambienceSound;
	public AudioClip suspenseSound;
	
	void Start() {
		GameStateManager.main.SetGameVar("visited-hard-times-wreck", "true", true);
		
		AudioManager.PlayClip(ambienceSound, true, 0.25f);
		
		PlayingSound pl = AudioManager.PlayClip(suspenseSound, true, 0.05f);
		StartCoroutine(pl.FadeIn(10));
	}
}
