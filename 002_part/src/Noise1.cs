using UnityEngine;

/// <summary>
/// One-dimensional value noise: a ring of samples, random in 0..1 when made, that callers may
/// overwrite. Sampling at t reads between samples floor(t) and floor(t)+1, wrapping round the ring,
/// so one unit of t is one sample and the noise repeats every samples.Length units. With two
/// samples 0 and 1 it ramps up and down again.
/// </summary>
public class Noise1
{
	public float[] samples;

	public Noise1(int count)
	{
		samples = new float[count];
		for (int i = 0; i < count; i++) {
			samples[i] = Random.value;
		}
	}

	/// <summary>
	/// Straight lines between samples.
	/// </summary>
	public float Linear(float t)
	{
		int i = Index(t);
		float f = t - Mathf.Floor(t);
		return Mathf.Lerp(Sample(i), Sample(i + 1), f);
	}

	/// <summary>
	/// Cosine-eased between samples, so the curve flattens at every sample.
	/// </summary>
	public float Cosine(float t)
	{
		int i = Index(t);
		float f = t - Mathf.Floor(t);
		f = (1 - Mathf.Cos(f * Mathf.PI)) * 0.5f;
		return Mathf.Lerp(Sample(i), Sample(i + 1), f);
	}

	/// <summary>
	/// A Catmull-Rom curve through the samples, smooth across them; it may overshoot the samples a
	/// little between steep ones.
	/// </summary>
	public float Cubic(float t)
	{
		int i = Index(t);
		float f = t - Mathf.Floor(t);
		float p0 = Sample(i - 1);
		float p1 = Sample(i);
		float p2 = Sample(i + 1);
		float p3 = Sample(i + 2);
		return p1 + 0.5f * f * (p2 - p0 + f * (2 * p0 - 5 * p1 + 4 * p2 - p3 + f * (3 * (p1 - p2) + p3 - p0)));
	}

	private int Index(float t)
	{
		return Mathf.FloorToInt(t);
	}

	private float Sample(int i)
	{
		int n = samples.Length;
		return samples[((i % n) + n) % n];
	}
}
