/*
 * Registers with BarCeiling.main in Start. Each frame, the tile moves its own time toward
 * timeTarget at the shared base speed times a random per-tile factor. It then turns the clamped
 * time into a lift along local z and a noise-driven wobble.
 */
using UnityEngine;

public class BarCeilingTile : MonoBehaviour
{
	protected float time;
	protected float timeTarget;
	protected float offset;
	protected float speedFactor;

	protected Noise1 noise;
	protected float noiseOffset;

	public void Start()
	{
		BarCeiling.main.tiles.Add(this);
		// Distance from the ceiling origin becomes a start delay, so tiles farther out move later.
		offset = Vector3.Distance(transform.position, BarCeiling.main.origin.position);
		speedFactor = Mathf.Lerp(BarCeiling.main.minSpeedFactor, BarCeiling.main.maxSpeedFactor, Random.value);

		noise = new Noise1(32);
		noiseOffset = Random.value;
	}

	public void Update()
	{
		time = Mathf.MoveTowards(time, timeTarget, Time.deltaTime * BarCeiling.main.baseSpeed * speedFactor);

		// While the camera pivots, off-screen tiles skip the transform update.
		if (renderer.isVisible || !BarCameraRig.main.pivotEnabled)
		{
			Vector3 o;
			float t = Mathf.Clamp01(time);

			o = transform.localPosition;
			// Mixes 80% eased with 20% linear progress, scaled to a 10-unit lift.
			o.z = Mathf.Lerp(Lerp.EaseOut(0, 1, t), t, 0.2f) * 10;
			transform.localPosition = o;

			// Wobble strength ramps up only near the start of the lift, over t from 0.015 to 0.1.
			float intensity = Lerp.EaseInOut(0, 1, t, 0.015f, 0.1f);

			transform.localRotation = Quaternion.identity;
			transform.localRotation *= Quaternion.Euler(noise.Cosine(Time.time * 0.02f + noiseOffset) * -10f * intensity, 0, 0);
			transform.localRotation *= Quaternion.Euler(0, 0, (noise.Cosine(Time.time * 0.01f + noiseOffset + 0.5f) * 2.0f - 1.0f) * 20 * intensity);
		}
	}

	public void Elevate()
	{
		// Example: offset 4, a random term of 0 and offsetFactor 0.1 give time = -0.5, so the tile
		// stays clamped at 0 until it has advanced 0.5. Lower starts from 1.9 minus the same
		// delay, so the tile holds at full lift until time drops below 1.
		time = -0.1f - (offset - Random.value * BarCeiling.main.randomOffsetFactor) * BarCeiling.main.offsetFactor;
		timeTarget = 1;
	}

	public void Lower()
	{
		time = 1.9f - (offset - Random.value * BarCeiling.main.randomOffsetFactor) * BarCeiling.main.offsetFactor;
		timeTarget = 0;
	}

	public void Show()
	{
		time = 0;
		timeTarget = 0;
	}

	public void Hide()
	{
		time = 1;
		timeTarget = 1;
	}
}
