/*
 * Crossfades a record player's audio between a normal loop and a skipping loop. Both loops start
 * playing in Start at volume zero, and the handlers afterwards change only volumes and restart
 * playback. A reset plays the normal record for 98 s before it starts skipping. Selecting an
 * elevator floor fades both loops out, and arriving at floor five brings the skipping loop back.
 * The game variable bureau-record-is-skipping tracks what is audible, so the record player actor's
 * actions can follow it.
 */
using UnityEngine;

public class BureauRecordPlayer : MonoBehaviour {
	
	public AudioClip normalRecordPlayerClip;
	public AudioClip skippingRecordPlayerClip;
	public Actor recordPlayerActor;
	
	/// <summary>
	/// Read by the delayed skip check, so an elevator select within the 98 s cancels the switch to
	/// skipping.
	/// </summary>
	bool playing;
	PlayingSound normalRecordPlayer;
	PlayingSound skippingRecordPlayer;
	
	void Start () {
		EventManager.AddEventListener("reset-record-player", OnResetRecordPlayer);
		EventManager.AddEventListener("elevator-arrive-5", OnArriveAtFloor);
		EventManager.AddEventListener("elevator-select", OnSelect);
		EventManager.AddEventListener("start-pipe-organ", OnStartPipeOrgan);
		EventManager.AddEventListener("stop-pipe-organ", OnEndPipeOrgan);
		normalRecordPlayer = AudioManager.PlayClip(normalRecordPlayerClip, true, 0.5f);
		skippingRecordPlayer = AudioManager.PlayClip(skippingRecordPlayerClip, true, 0.5f);
		normalRecordPlayer.Volume = 0.0f;
		skippingRecordPlayer.Volume = 0.0f;
	}
	
	void OnResetRecordPlayer () {
		playing = true;
		StartCoroutine(skippingRecordPlayer.FadeOut(0.25f));
		// After 1 s, once the 0.25 s skipping fade has finished, the normal clip restarts from its
		// beginning at volume 0.5.
		StartCoroutine(TimeUtils.Delay(delegate {
			normalRecordPlayer.Stop();
			normalRecordPlayer.Play();
			normalRecordPlayer.Volume = 0.5f;
			GameStateManager.main.SetGameVar("bureau-record-is-skipping", "false");
			recordPlayerActor.SetActions();
			skippingRecordPlayer.Volume = 0.0f;
		}, 1.0f));
		// Runs 98 s after the reset and starts the skip only if playing is still true at that
		// moment.
		StartCoroutine(TimeUtils.Delay(delegate {
			if ( playing ) {
				StartCoroutine(normalRecordPlayer.FadeOut(2.0f));
				skippingRecordPlayer.Play();
				StartCoroutine(skippingRecordPlayer.FadeIn(2.0f));
				GameStateManager.main.SetGameVar("bureau-record-is-skipping", "true");
				recordPlayerActor.SetActions();
			}
		}, 98.0f));
	}
	
	void OnSelect () {
		if ( playing ) {
			playing = false;
			StartCoroutine(skippingRecordPlayer.FadeOut(2.0f));
			StartCoroutine(normalRecordPlayer.FadeOut(2.0f));
			StartCoroutine(TimeUtils.Delay(delegate {
				skippingRecordPlayer.Volume = 0.0f;
				normalRecordPlayer.Volume = 0.0f;
			}, 2.0f));
		}
	}
	
	void OnArriveAtFloor () {
		if ( !playing ) {
			playing = true;
			normalRecordPlayer.Volume = 0.0f;
			StartCoroutine(skippingRecordPlayer.FadeIn(0.1f));
			GameStateManager.main.SetGameVar("bureau-record-is-skipping", "true");
		}
	}
	
	void OnStartPipeOrgan () {
		recordPlayerActor.suppress = true;
	}
	
	void OnEndPipeOrgan () {
		recordPlayerActor.suppress = false;
	}
	
}
