/*
 * Draws three pairs of concentric arcs, radii 0.4, 0.7 and 1, opening left and right around the
 * origin, plus a small centre diamond and a stem below. Each arc spans 120° in four 30° steps,
 * giving 29 separate segments.
 */
using UnityEngine;

public class IconRadioOffLines : GUILine
{
	public override Vector3 GetMinPoint()
	{
		// The bottom of -1 is the stem's lower end; the top of 0.866025 is sin 60° on the radius-1
		// arcs, whose upper endpoints sit at (±0.5, 0.866025).
		return new Vector3(1f, -1f, 0f);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-1f, 0.866025f, 0f);
	}

	public override void OnDrawLines()
	{
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		// Right arc of radius 0.4 from -60° to 60°, e.g. 0.4 × cos 30° ≈ 0.34641; arcs follow in
		// the order 0.4 right, 0.7 left, 0.7 right, 1 right, 1 left, 0.4 left.
		GL.Vertex3(0.2f, -0.34641f, 0f);
		GL.Vertex3(0.34641f, -0.2f, 0f);
		GL.Vertex3(0.34641f, -0.2f, 0f);
		GL.Vertex3(0.4f, 0f, 0f);
		GL.Vertex3(0.4f, 0f, 0f);
		GL.Vertex3(0.34641f, 0.2f, 0f);
		GL.Vertex3(0.34641f, 0.2f, 0f);
		GL.Vertex3(0.2f, 0.34641f, 0f);
		GL.Vertex3(-0.35f, 0.606218f, 0f);
		GL.Vertex3(-0.606218f, 0.35f, 0f);
		GL.Vertex3(-0.606218f, 0.35f, 0f);
		GL.Vertex3(-0.7f, 0f, 0f);
		GL.Vertex3(-0.7f, 0f, 0f);
		GL.Vertex3(-0.606218f, -0.35f, 0f);
		GL.Vertex3(-0.606218f, -0.35f, 0f);
		GL.Vertex3(-0.35f, -0.606218f, 0f);
		GL.Vertex3(0.35f, -0.606218f, 0f);
		GL.Vertex3(0.606218f, -0.35f, 0f);
		GL.Vertex3(0.606218f, -0.35f, 0f);
		GL.Vertex3(0.7f, 0f, 0f);
		GL.Vertex3(0.7f, 0f, 0f);
		GL.Vertex3(0.606218f, 0.35f, 0f);
		GL.Vertex3(0.606218f, 0.35f, 0f);
		GL.Vertex3(0.35f, 0.606218f, 0f);
		GL.Vertex3(0.5f, -0.866025f, 0f);
		GL.Vertex3(0.866025f, -0.5f, 0f);
		GL.Vertex3(0.866025f, -0.5f, 0f);
		GL.Vertex3(1f, 0f, 0f);
		GL.Vertex3(1f, 0f, 0f);
		GL.Vertex3(0.866025f, 0.5f, 0f);
		GL.Vertex3(0.866025f, 0.5f, 0f);
		GL.Vertex3(0.5f, 0.866025f, 0f);
		GL.Vertex3(-0.500001f, 0.866025f, 0f);
		GL.Vertex3(-0.866026f, 0.499999f, 0f);
		GL.Vertex3(-0.866026f, 0.499999f, 0f);
		GL.Vertex3(-1f, 0f, 0f);
		GL.Vertex3(-1f, 0f, 0f);
		GL.Vertex3(-0.866025f, -0.5f, 0f);
		GL.Vertex3(-0.866025f, -0.5f, 0f);
		GL.Vertex3(-0.5f, -0.866026f, 0f);
		GL.Vertex3(-0.2f, 0.34641f, 0f);
		GL.Vertex3(-0.34641f, 0.2f, 0f);
		GL.Vertex3(-0.34641f, 0.2f, 0f);
		GL.Vertex3(-0.4f, 0f, 0f);
		GL.Vertex3(-0.4f, 0f, 0f);
		GL.Vertex3(-0.34641f, -0.2f, 0f);
		GL.Vertex3(-0.34641f, -0.2f, 0f);
		GL.Vertex3(-0.2f, -0.34641f, 0f);
		GL.Vertex3(-0.15f, 0f, 0f);
		GL.Vertex3(0f, 0.15f, 0f);
		GL.Vertex3(0f, 0.15f, 0f);
		GL.Vertex3(0.15f, 0f, 0f);
		GL.Vertex3(0.15f, 0f, 0f);
		GL.Vertex3(0f, -0.15f, 0f);
		GL.Vertex3(0f, -0.15f, 0f);
		GL.Vertex3(-0.15f, 0f, 0f);
		// The stem starts at y = -0.3, 0.15 below the diamond's lower corner, and runs down to -1.
		GL.Vertex3(0f, -0.3f, 0f);
		GL.Vertex3(0f, -1f, 0f);
		GL.End();
	}
}
