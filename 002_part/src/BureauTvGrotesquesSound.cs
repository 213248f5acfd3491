/*
 * Mutes the LocalSound players in its children one frame after Start. On tv-on the tv tag fades in
 * within 0.1 s, and on tv-audio-off it fades out over 10 s.
 */
using UnityEngine;

public class BureauTvGrotesquesSound : MonoBehaviour {

	void Start() {
		StartCoroutine(TimeUtils.DelayOneFrame(delegate {
			foreach ( LocalSound l in GetComponentsInChildren<LocalSound>() ) {
				l.player.Volume = 0.0f;
			}
		}));
		EventManager.AddEventListener("tv-on", delegate {
			AudioManager.FadeInTag("tv", 0.1f, false);
		});
		EventManager.AddEventListener("tv-audio-off", delegate {
			AudioManager.FadeOutTag("tv", 10.0f, false);
		});
	}
	
}
