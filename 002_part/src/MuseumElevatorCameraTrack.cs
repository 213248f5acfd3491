/*
 * Turns this object after each frame's movement so that it faces the platform's position.
 */
using UnityEngine;

public class MuseumElevatorCameraTrack : MonoBehaviour {
	public Transform platform;

	public void LateUpdate() {
		transform.LookAt(platform.position);
	}
}
