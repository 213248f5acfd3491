/*
 * Starts a looping tape sound at zero volume in Start, then fades it in or out over two seconds on
 * the start-tape and stop-tape events, each time also playing a one-shot start or stop clip.
 */
using UnityEngine;

public class DistillerySounds : MonoBehaviour {

	public AudioClip tapeRunningClip;
	public AudioClip tapeStopClip;
	public AudioClip tapeStartClip;

	private PlayingSound tapeRunningPlayer;
	
	private void Start () {
		EventManager.AddEventListener("start-tape", OnStartTape);
		EventManager.AddEventListener("stop-tape", OnStopTape);

		tapeRunningPlayer = AudioManager.PlayClip(tapeRunningClip, true, 0.7f);
		tapeRunningPlayer.Volume = 0;
	}

	private void OnStartTape () {
		StartCoroutine(tapeRunningPlayer.FadeIn(2.0f));

		AudioManager.PlayClip(tapeStartClip, false, 0.6f);
	}

	private void OnStopTape () {
		StartCoroutine(tapeRunningPlayer.FadeOut(2.0f));

		AudioManager.PlayClip(tapeStopClip, false, 0.6f);
	}
}
