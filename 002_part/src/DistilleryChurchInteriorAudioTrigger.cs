/*
 * Fades out the outdoor footstep sounds over two seconds when the Player-tagged object enters this
 * trigger, and fades them back in over one second when it leaves.
 */
using UnityEngine;

public class DistilleryChurchInteriorAudioTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			AudioManager.FadeOutTag("outside-footsteps", 2.0f, false);
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "Player") {
			AudioManager.FadeInTag("outside-footsteps", 1.0f, false);
		}
	}
}
