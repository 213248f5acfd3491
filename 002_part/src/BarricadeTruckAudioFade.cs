/*
 * Timed audio cues: cave ambience fades in at 6 seconds, truck sounds fade out at 18, and the
 * ambience fades out at 20.
 */
using UnityEngine;
using System.Collections;

public class BarricadeTruckAudioFade : MonoBehaviour {
	private IEnumerator Start () {
		yield return new WaitForSeconds(6);
		AudioEventManager.main.FadeIn("cave-ambience", 0.1f);
		yield return new WaitForSeconds(12);
		AudioManager.FadeOutTag("truck", 6);
		yield return new WaitForSeconds(2);
		AudioEventManager.main.FadeOut("cave-ambience", 0.25f);
	}
}
