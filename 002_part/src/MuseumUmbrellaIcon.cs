/*
 * Draws a line icon in GL immediate mode, with bounds reported as spanning -1 to 1 on both axes.
 */
using UnityEngine;

public class MuseumUmbrellaIcon : GUILine
{
	public override Vector3 GetMinPoint()
	{
		return new Vector3(1f, -1f, 0);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-1f, 1f, 0);
	}
	
	/// <summary>
	/// GL.LINES takes vertices in pairs, so each segment repeats the previous end point as its next
	/// start; adding or dropping one vertex shifts every later pair.
	/// </summary>
	public override void OnDrawLines ()
	{
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		// The first 24 vertices trace 12 chords at 30 degree steps around the unit circle, from
		// (0, 1) back to (0, 1).
		GL.Vertex3(0, 1, 0);
		GL.Vertex3(0.500001f, 0.866025f, 0);
		GL.Vertex3(0.500001f, 0.866025f, 0);
		GL.Vertex3(0.866026f, 0.499999f, 0);
		GL.Vertex3(0.866026f, 0.499999f, 0);
		GL.Vertex3(1, 0, 0);
		GL.Vertex3(1, 0, 0);
		GL.Vertex3(0.866025f, -0.5f, 0);
		GL.Vertex3(0.866025f, -0.5f, 0);
		GL.Vertex3(0.5f, -0.866026f, 0);
		GL.Vertex3(0.5f, -0.866026f, 0);
		GL.Vertex3(0, -1, 0);
		GL.Vertex3(0, -1, 0);
		GL.Vertex3(-0.5f, -0.866025f, 0);
		GL.Vertex3(-0.5f, -0.866025f, 0);
		GL.Vertex3(-0.866025f, -0.5f, 0);
		GL.Vertex3(-0.866025f, -0.5f, 0);
		GL.Vertex3(-1, 0, 0);
		GL.Vertex3(-1, 0, 0);
		GL.Vertex3(-0.866025f, 0.5f, 0);
		GL.Vertex3(-0.866025f, 0.5f, 0);
		GL.Vertex3(-0.5f, 0.866025f, 0);
		GL.Vertex3(-0.5f, 0.866025f, 0);
		GL.Vertex3(0, 1, 0);
		// The next 20 vertices form a closed ten-segment outline that ends where it began, at
		// (0.314449, -0.055437).
		GL.Vertex3(0.314449f, -0.055437f, 0);
		GL.Vertex3(0.137597f, -0.067644f, 0);
		GL.Vertex3(0.137597f, -0.067644f, 0);
		GL.Vertex3(0.039255f, 0.07985f, 0);
		GL.Vertex3(0.039255f, 0.07985f, 0);
		GL.Vertex3(-0.137597f, 0.067643f, 0);
		GL.Vertex3(-0.137597f, 0.067643f, 0);
		GL.Vertex3(-0.23594f, 0.215137f, 0);
		GL.Vertex3(-0.23594f, 0.215137f, 0);
		GL.Vertex3(-0.412792f, 0.202931f, 0);
		GL.Vertex3(-0.412792f, 0.202931f, 0);
		GL.Vertex3(-0.124838f, 0.44618f, 0);
		GL.Vertex3(-0.124838f, 0.44618f, 0);
		GL.Vertex3(0.202931f, 0.412792f, 0);
		GL.Vertex3(0.202931f, 0.412792f, 0);
		GL.Vertex3(0.429546f, 0.173641f, 0);
		GL.Vertex3(0.429546f, 0.173641f, 0);
		GL.Vertex3(0.412792f, -0.202931f, 0);
		GL.Vertex3(0.412792f, -0.202931f, 0);
		GL.Vertex3(0.314449f, -0.055437f, 0);
		// The last 6 vertices draw an open three-segment stroke.
		GL.Vertex3(-0.039354f, -0.080053f, 0);
		GL.Vertex3(-0.167631f, -0.340987f, 0);
		GL.Vertex3(-0.167631f, -0.340987f, 0);
		GL.Vertex3(-0.28855f, -0.384921f, 0);
		GL.Vertex3(-0.28855f, -0.384921f, 0);
		GL.Vertex3(-0.329974f, -0.263386f, 0);
		GL.End();
	}
}
