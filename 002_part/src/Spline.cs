using UnityEngine;

/// <summary>
/// A Catmull-Rom curve through the given points in order, such as a navigation path's corners.
/// t runs from 0 at the first point to 1 at the last, each segment between neighbouring points
/// taking an equal share; the end points are repeated to shape the first and last segments.
/// </summary>
public class Spline
{
	protected Vector3[] points;

	public Spline(Vector3[] points)
	{
		this.points = points;
	}

	/// <summary>
	/// The unit direction of travel along the curve at t (clamped to 0..1). With fewer than two
	/// points, or where the curve stands still, it is zero.
	/// </summary>
	public Vector3 Tangent(float t)
	{
		int segments = points.Length - 1;
		if (segments < 1) {
			return Vector3.zero;
		}

		float u = Mathf.Clamp01(t) * segments;
		int i = Mathf.FloorToInt(u);
		if (i > segments - 1) i = segments - 1;
		float f = u - i;

		Vector3 p0 = points[i > 0 ? i - 1 : 0];
		Vector3 p1 = points[i];
		Vector3 p2 = points[i + 1];
		Vector3 p3 = points[i + 2 <= segments ? i + 2 : segments];

		// Derivative of the Catmull-Rom segment from p1 to p2 at f.
		Vector3 d = 0.5f * ((p2 - p0)
			+ 2 * f * (2 * p0 - 5 * p1 + 4 * p2 - p3)
			+ 3 * f * f * (3 * (p1 - p2) + p3 - p0));
		return d.normalized;
	}
}
