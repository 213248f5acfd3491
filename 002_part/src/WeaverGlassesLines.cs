/*
 * Draws two mirrored line outlines on either side of x = 0, plus one segment joining them, as a
 * fixed GL.LINES batch. It also returns two fixed corner points.
 */
using UnityEngine;

public class WeaverGlassesLines : Line {
	public override Vector3 GetMinPoint() {
		return new Vector3(0.091838f, -0.095774f, 0.032989f);
	}

	public override Vector3 GetMaxPoint() {
		return new Vector3(-0.091838f, 0.066953f, 0.080334f);
	}

	/// <summary>
	/// Each side is one segment from a point at y = 0.066953 down to a closed four-segment loop on
	/// the plane y = -0.095774. The last pair joins the two loops' corners at x = ±0.009502, for 11
	/// segments in total.
	/// </summary>
	public override void OnDrawLines() {
		GL.Begin(GL.LINES);
		GL.Color(new Color(0.270833f, 0.270833f, 0.270833f, 1));
		GL.Vertex3(-0.091838f, 0.066953f, 0.073126f);
		GL.Vertex3(-0.070430f, -0.095774f, 0.080334f);
		GL.Vertex3(-0.070430f, -0.095774f, 0.080334f);
		GL.Vertex3(-0.009502f, -0.095774f, 0.080333f);
		GL.Vertex3(-0.009502f, -0.095774f, 0.080333f);
		GL.Vertex3(-0.020400f, -0.095774f, 0.033084f);
		GL.Vertex3(-0.020400f, -0.095774f, 0.033084f);
		GL.Vertex3(-0.068714f, -0.095774f, 0.032989f);
		GL.Vertex3(-0.068714f, -0.095774f, 0.032989f);
		GL.Vertex3(-0.070430f, -0.095774f, 0.080334f);
		GL.Vertex3(0.091838f, 0.066953f, 0.073126f);
		GL.Vertex3(0.070430f, -0.095774f, 0.080334f);
		GL.Vertex3(0.070430f, -0.095774f, 0.080334f);
		GL.Vertex3(0.009502f, -0.095774f, 0.080333f);
		GL.Vertex3(0.009502f, -0.095774f, 0.080333f);
		GL.Vertex3(0.020401f, -0.095774f, 0.033084f);
		GL.Vertex3(0.020401f, -0.095774f, 0.033084f);
		GL.Vertex3(0.068714f, -0.095774f, 0.032989f);
		GL.Vertex3(0.068714f, -0.095774f, 0.032989f);
		GL.Vertex3(0.070430f, -0.095774f, 0.080334f);
		GL.Vertex3(0.009502f, -0.095774f, 0.080333f);
		GL.Vertex3(-0.009502f, -0.095774f, 0.080333f);
		GL.End();
	}
}
