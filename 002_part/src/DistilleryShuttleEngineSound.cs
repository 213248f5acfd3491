/*
 * Turns the shuttle's speed into engine audio each frame. The absolute ratio of speed to maxSpeed
 * is smoothed and then sets the pitch linearly between the two pitch factors, and an eased volume
 * between minVolume and maxVolume scaled by baseVolume.
 */
using UnityEngine;

public class DistilleryShuttleEngineSound : MonoBehaviour {
	public float baseVolume;
	public float minVolume;
	public float maxVolume;
	public float minPitchFactor;
	public float maxPitchFactor;
	protected float engineNormalized;
	protected float engineNormalizedVelocity;

	private void Update() {
		engineNormalized = Maths.AccelerateTowards(engineNormalized, Mathf.Abs(DistilleryShuttle.main.speed / DistilleryShuttle.main.maxSpeed), ref engineNormalizedVelocity);
		audio.pitch = Mathf.Lerp(minPitchFactor, maxPitchFactor, engineNormalized);
		audio.volume = Lerp.EaseIn(minVolume, maxVolume, engineNormalized, 0f, 0.25f) * baseVolume;
	}
}
