/*
 * Plays a two-part bump sound on each OnBump, but only while the bike camera is active. The
 * camera-is-bike and camera-is-tree events switch the bumping flag on and off.
 */
using UnityEngine;
using System.Collections;

public class BreakdownBikeBumpSounds : MonoBehaviour {
	public AudioClip bumpOne;
	public AudioClip bumpTwo;
	public float baseFrontVolume = 0.35f;
	public float baseRearVolume = 0.25f;
	public float volumeRandomness = 0.05f;
	public float pitchRandomness = 0.05f;

	private bool bumping = false;

	private void Start () {
		EventManager.AddEventListener("camera-is-bike", delegate {
			bumping = true;
		});
		EventManager.AddEventListener("camera-is-tree", delegate {
			bumping = false;
		});
	}
	
	public void OnBump () {
		if (bumping) {
			StartCoroutine(PlayBumps());
		}
	}

	private IEnumerator PlayBumps () {
		// With the defaults, the front bump plays at a volume of 0.30 to 0.40 and a pitch of 0.95
		// to 1.05. The rear bump follows 0.125 seconds later with the same jitter.
		AudioManager.PlayClip(bumpOne, false, baseFrontVolume + UnityEngine.Random.Range(-volumeRandomness, volumeRandomness)).Pitch = 1 + UnityEngine.Random.Range(-pitchRandomness, pitchRandomness);
		yield return new WaitForSeconds(0.125f);
		AudioManager.PlayClip(bumpTwo, false, baseRearVolume + UnityEngine.Random.Range(-volumeRandomness, volumeRandomness)).Pitch = 1 + UnityEngine.Random.Range(-pitchRandomness, pitchRandomness);
	}
}
