/*
 * Draws a closed eight-segment outline, pointed at (±0.9975, 0) and reaching (0, ±0.57), with an
 * eight-segment circle of radius 0.285 centred inside it, all as white GL line pairs.
 */
using UnityEngine;

public class IconLookLines : GUILine
{
	public override Vector3 GetMinPoint()
	{
		// These corners are the outline's widest and tallest points, (±0.9975, 0) and (0, ±0.57).
		return new Vector3(0.9975f, -0.57f, 0f);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-0.9975f, 0.57f, 0f);
	}

	public override void OnDrawLines()
	{
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		// Each edge ends on the vertex that starts the next, and the last edge returns to
		// (-0.549029, 0.40538), closing the outline.
		GL.Vertex3(-0.549029f, 0.40538f, 0f);
		GL.Vertex3(0f, 0.57f, 0f);
		GL.Vertex3(0f, 0.57f, 0f);
		GL.Vertex3(0.549029f, 0.40538f, 0f);
		GL.Vertex3(0.549029f, 0.40538f, 0f);
		GL.Vertex3(0.9975f, 0f, 0f);
		GL.Vertex3(0.9975f, 0f, 0f);
		GL.Vertex3(0.549029f, -0.40538f, 0f);
		GL.Vertex3(0.549029f, -0.40538f, 0f);
		GL.Vertex3(0f, -0.57f, 0f);
		GL.Vertex3(0f, -0.57f, 0f);
		GL.Vertex3(-0.549029f, -0.40538f, 0f);
		GL.Vertex3(-0.549029f, -0.40538f, 0f);
		GL.Vertex3(-0.9975f, 0f, 0f);
		GL.Vertex3(-0.9975f, 0f, 0f);
		GL.Vertex3(-0.549029f, 0.40538f, 0f);
		// Inner circle points sit at 45° steps: 0.285 × cos 45° ≈ 0.201526.
		GL.Vertex3(0f, 0.285f, 0f);
		GL.Vertex3(-0.201526f, 0.201525f, 0f);
		GL.Vertex3(-0.201526f, 0.201525f, 0f);
		GL.Vertex3(-0.285f, 0f, 0f);
		GL.Vertex3(-0.285f, 0f, 0f);
		GL.Vertex3(-0.201526f, -0.201526f, 0f);
		GL.Vertex3(-0.201526f, -0.201526f, 0f);
		GL.Vertex3(0f, -0.285f, 0f);
		GL.Vertex3(0f, -0.285f, 0f);
		GL.Vertex3(0.201525f, -0.201526f, 0f);
		GL.Vertex3(0.201525f, -0.201526f, 0f);
		GL.Vertex3(0.285f, 0f, 0f);
		GL.Vertex3(0.285f, 0f, 0f);
		GL.Vertex3(0.201525f, 0.201525f, 0f);
		GL.Vertex3(0.201525f, 0.201525f, 0f);
		GL.Vertex3(0f, 0.285f, 0f);
		GL.End();
	}
}
