/*
 * Gives a bike body a small forward-back jitter of up to ±0.008 along local z by sampling
 * two-point noise at eight times game time.
 */
using UnityEngine;

public class BureauBike : MonoBehaviour 
{
	public Transform body;

	protected Noise1 noise1;

	public void Start()
	{
		noise1 = new Noise1(2);
		// With samples 1 and 0, the interpolated value moves between those ends and is remapped to
		// -1..1 before scaling.
		noise1.samples[0] = 1;
		noise1.samples[1] = 0;
	}

	public void LateUpdate()
	{
		float wobble = (noise1.Linear(Time.time * 8) * 2 - 1) * 0.008f;
		body.localPosition = new Vector3(0, 0, wobble);
	}
}
