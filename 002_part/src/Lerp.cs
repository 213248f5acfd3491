using UnityEngine;

/// <summary>
/// Interpolations from "from" to "to". t is clamped to 0..1, so values outside hold the end
/// values. The five-argument forms map the window start..start+length of t onto 0..1 first, e.g.
/// EaseInOut(0, 1, time, 0.75f, 0.25f) stays 0 until time 0.75 and reaches 1 at time 1.
/// </summary>
public static class Lerp
{
	public static float Linear(float from, float to, float t)
	{
		return from + (to - from) * Mathf.Clamp01(t);
	}

	public static float Linear(float from, float to, float t, float start, float length)
	{
		return Linear(from, to, Window(t, start, length));
	}

	/// <summary>
	/// Starts slowly and arrives at full speed (quadratic).
	/// </summary>
	public static float EaseIn(float from, float to, float t, float start, float length)
	{
		t = Mathf.Clamp01(Window(t, start, length));
		return from + (to - from) * t * t;
	}

	/// <summary>
	/// Starts at full speed and slows to a stop (quadratic).
	/// </summary>
	public static float EaseOut(float from, float to, float t)
	{
		t = 1 - Mathf.Clamp01(t);
		return from + (to - from) * (1 - t * t);
	}

	public static float EaseOut(float from, float to, float t, float start, float length)
	{
		return EaseOut(from, to, Window(t, start, length));
	}

	/// <summary>
	/// Slow at both ends, fastest in the middle (smoothstep), so 0.5 gives the midpoint.
	/// </summary>
	public static float EaseInOut(float from, float to, float t)
	{
		t = Mathf.Clamp01(t);
		return from + (to - from) * t * t * (3 - 2 * t);
	}

	public static float EaseInOut(float from, float to, float t, float start, float length)
	{
		return EaseInOut(from, to, Window(t, start, length));
	}

	/// <summary>
	/// Where t lies in the window, 0 at its start and 1 at its end. A window of no length is a step
	/// at start.
	/// </summary>
	private static float Window(float t, float start, float length)
	{
		if (length <= 0) {
			return t < start ? 0 : 1;
		}
		return (t - start) / length;
	}
}
