/*
 * Draws a fixed set of line segments with GL immediate mode. It also returns two fixed corner
 * points through GetMinPoint and GetMaxPoint.
 */
using UnityEngine;

public class JosephGlasses : Line {
	public override Vector3 GetMinPoint() {
		return new Vector3(0.169999f, -0.191716f, 0.096466f);
	}

	public override Vector3 GetMaxPoint() {
		return new Vector3(-0.114691f, -0.002474f, 0.186736f);
	}

	/// <summary>
	/// Emits 17 segments in a single GL.LINES batch. The first 16 vertices close an eight-sided
	/// loop at x around -0.0696 on the plane y = -0.191716. The next 16 mirror that loop at x
	/// around +0.0696, and the final pair links the right loop's outer point to a point at y =
	/// -0.002474.
	/// </summary>
	public override void OnDrawLines() {
		// GL.LINES consumes vertices in pairs, so each shared corner is emitted twice: once to end
		// one segment and once to start the next.
		GL.Begin(GL.LINES);
		GL.Color(new Color(0.370833f, 0.350374f, 0.345622f, 1));
		GL.Vertex3(-0.069556f, -0.191716f, 0.186736f);
		GL.Vertex3(-0.101471f, -0.191716f, 0.173516f);
		GL.Vertex3(-0.101471f, -0.191716f, 0.173516f);
		GL.Vertex3(-0.114691f, -0.191716f, 0.141601f);
		GL.Vertex3(-0.114691f, -0.191716f, 0.141601f);
		GL.Vertex3(-0.101471f, -0.191716f, 0.109686f);
		GL.Vertex3(-0.101471f, -0.191716f, 0.109686f);
		GL.Vertex3(-0.069556f, -0.191716f, 0.096466f);
		GL.Vertex3(-0.069556f, -0.191716f, 0.096466f);
		GL.Vertex3(-0.037641f, -0.191716f, 0.109686f);
		GL.Vertex3(-0.037641f, -0.191716f, 0.109686f);
		GL.Vertex3(-0.024421f, -0.191716f, 0.141601f);
		GL.Vertex3(-0.024421f, -0.191716f, 0.141601f);
		GL.Vertex3(-0.037641f, -0.191716f, 0.173516f);
		GL.Vertex3(-0.037641f, -0.191716f, 0.173516f);
		GL.Vertex3(-0.069556f, -0.191716f, 0.186736f);
		GL.Vertex3(0.069556f, -0.191716f, 0.186736f);
		GL.Vertex3(0.101471f, -0.191716f, 0.173516f);
		GL.Vertex3(0.101471f, -0.191716f, 0.173516f);
		GL.Vertex3(0.114691f, -0.191716f, 0.141601f);
		GL.Vertex3(0.114691f, -0.191716f, 0.141601f);
		GL.Vertex3(0.101471f, -0.191716f, 0.109686f);
		GL.Vertex3(0.101471f, -0.191716f, 0.109686f);
		GL.Vertex3(0.069556f, -0.191716f, 0.096466f);
		GL.Vertex3(0.069556f, -0.191716f, 0.096466f);
		GL.Vertex3(0.037641f, -0.191716f, 0.109686f);
		GL.Vertex3(0.037641f, -0.191716f, 0.109686f);
		GL.Vertex3(0.024421f, -0.191716f, 0.141601f);
		GL.Vertex3(0.024421f, -0.191716f, 0.141601f);
		GL.Vertex3(0.037641f, -0.191716f, 0.173516f);
		GL.Vertex3(0.037641f, -0.191716f, 0.173516f);
		GL.Vertex3(0.069556f, -0.191716f, 0.186736f);
		GL.Vertex3(0.114691f, -0.191716f, 0.141601f);
		GL.Vertex3(0.169999f, -0.002474f, 0.153128f);
		GL.End();
	}
}
