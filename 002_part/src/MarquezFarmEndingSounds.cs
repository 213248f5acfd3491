/*
 * Schedules the ending's TV audio from two events. On the tune-TV event, a looping tuning
 * background starts silent; 8 seconds later a one-shot zoom sound plays and the loop fades in over
 * 6 seconds. On the enter event, the backdrop sound fades in. At 5 s a looping after-tuning bed
 * fades in while the tuning loop fades out over 13 s. At 15 s the backdrop fades out, and at 45 s
 * the act is marked finished, saved, and the end screen loads.
 */
using UnityEngine;

public class MarquezFarmEndingSounds : MonoBehaviour
{
	public AudioClip tvChangeBackdropSound;
	public AudioClip tvZoomBeginSound;
	public AudioClip tvZoomBackgroundWhileTuningSound;
	public AudioClip tvBackgroundAfterTuningSound;
	/// <summary>
	/// This is an instance field, not static, so each component only points at itself.
	/// </summary>
	[HideInInspector] public MarquezFarmEndingSounds main;
	
	private void Awake ()
	{
		main = this;
	}
	
	private void Start ()
	{
		float baseVolume = 0.5f;
		// Shared by both listeners through the closure; the enter listener fades it out only if
		// the tune listener has already created it.
		PlayingSound tvZoomBackgroundWhileTuningPlayer = null;
		
		EventManager.AddEventListener("marquez-farm-tunetv", delegate () {
			tvZoomBackgroundWhileTuningPlayer = AudioManager.PlayClip(tvZoomBackgroundWhileTuningSound, true, baseVolume);
			tvZoomBackgroundWhileTuningPlayer.Volume = 0f;
			StartCoroutine(TimeUtils.Delay(delegate() {
				AudioManager.PlayClip(tvZoomBeginSound, false, baseVolume);
				StartCoroutine(tvZoomBackgroundWhileTuningPlayer.FadeIn(6f));
			}, 8f));
		}, false);

		EventManager.AddEventListener("marquez-farm-enter-krz", delegate () {
			PlayingSound tvChangeBackdropPlayer = AudioManager.PlayClip(tvChangeBackdropSound, false, baseVolume);
			tvChangeBackdropPlayer.Volume = 0f;
			StartCoroutine(tvChangeBackdropPlayer.FadeIn(4f));
			StartCoroutine(TimeUtils.Delay(delegate() {
				PlayingSound tvBackgroundAfterTuningPlayer = AudioManager.PlayClip(tvBackgroundAfterTuningSound, true, baseVolume);
				StartCoroutine(tvBackgroundAfterTuningPlayer.FadeIn(4f));
				if (tvZoomBackgroundWhileTuningPlayer != null) StartCoroutine(tvZoomBackgroundWhileTuningPlayer.FadeOut(13f));
			}, 5f));

			StartCoroutine(TimeUtils.Delay(delegate() {
				StartCoroutine(tvChangeBackdropPlayer.FadeOut(4f));
			}, 15f));
			
			StartCoroutine(TimeUtils.Delay(delegate() {
				GameStateManager.main.SetGameVar("act-one-finished", "true", true);
				GameStateManager.main.Save();
				SceneChangeManager.main.LoadEndScreen();
			}, 45f));
		}, false);
	}
}
