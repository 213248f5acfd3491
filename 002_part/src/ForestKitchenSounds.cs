/*
 * Runs the scene's looping ambience. The forest loop fades in at start, and the TV loop fades in
 * on "tv-sounds". "hypnosis-sounds" lowers the forest, brings up the compressed forest loop and
 * fades the TV out.
 */
using UnityEngine;

public class ForestKitchenSounds : MonoBehaviour 
{
	public AudioClip forestAudioClip, compressedForestAudioClip, tvAudioClip;
	private PlayingSound forestPlayer, compressedForestPlayer, tvPlayer;

	private void Start()
	{
		EventManager.AddEventListener("tv-sounds", OnTVSounds);
		EventManager.AddEventListener("hypnosis-sounds", OnHypnosisSounds);

		forestPlayer = AudioManager.PlayClip(forestAudioClip, true, 0.3f);
		compressedForestPlayer = AudioManager.PlayClip(compressedForestAudioClip, true, 1f);
		// Both loops start silent, and the compressed one stays at zero until hypnosis.
		forestPlayer.Volume = compressedForestPlayer.Volume = 0f;
		StartCoroutine(forestPlayer.FadeIn(3f));
	}

	private void OnTVSounds()
	{
		tvPlayer = AudioManager.PlayClip(tvAudioClip, true, 0.4f);
		tvPlayer.Volume = 0f;
		StartCoroutine(tvPlayer.FadeIn(3f));
	}

	private void OnHypnosisSounds()
	{
		StartCoroutine(forestPlayer.FadeTo(4f, 0.2f));
		StartCoroutine(compressedForestPlayer.FadeIn(4f));
		// tvPlayer is set only in OnTVSounds, so "tv-sounds" has to fire before "hypnosis-sounds".
		StartCoroutine(tvPlayer.FadeOut(15f));
	}
}
