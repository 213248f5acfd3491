/*
 * Sets the volume from the average absolute suspension pitch and roll, times the absolute
 * normalized speed, so a stopped shuttle is silent however it leans.
 */
using UnityEngine;

public class DistilleryShuttleSuspensionSound : MonoBehaviour {
	public float baseVolume;

	private void Update() {
		float normalizedSuspension = Mathf.Abs(DistilleryShuttle.main.suspensionPitch) / 2f +
			Mathf.Abs(DistilleryShuttle.main.suspensionRoll) / 2f;
		normalizedSuspension *= Mathf.Abs(DistilleryShuttle.main.normalizedSpeed);
		audio.volume = normalizedSuspension * baseVolume;
	}
}
