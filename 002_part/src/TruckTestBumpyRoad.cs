/*
 * Bobs this object's y with time-driven 1D noise scaled by magnitude, and offset shifts each
 * instance's phase. The generator is static, so each instance's Start replaces the one every
 * instance samples.
 */
using UnityEngine;

public class TruckTestBumpyRoad : MonoBehaviour
{
	public static Noise1 noise;

	public float offset;
	public float magnitude = 0.05f;

	public void Start()
	{
		noise = new Noise1(256);
	}

	public void Update()
	{
		Vector3 p = transform.position;
		p.y = noise.Cosine(Time.time * 0.01f + offset) * magnitude;
		transform.position = p;
	}
}
