/*
 * Draws three equal Z shapes, each 0.6 wide and tall with a top bar, a diagonal back to the left
 * and a bottom bar, stepping down from upper right (centre (0.7, 0.3)) through the origin to lower
 * left (centre (-0.7, -0.3)).
 */
using UnityEngine;

public class IconNapLines : GUILine
{
	public override Vector3 GetMinPoint()
	{
		return new Vector3(1f, -0.6f, 0f);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-1f, 0.6f, 0f);
	}

	public override void OnDrawLines()
	{
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		GL.Vertex3(0.4f, 0.6f, 0f);
		GL.Vertex3(1f, 0.6f, 0f);
		GL.Vertex3(1f, 0.6f, 0f);
		GL.Vertex3(0.4f, 0f, 0f);
		GL.Vertex3(0.4f, 0f, 0f);
		GL.Vertex3(1f, 0f, 0f);
		GL.Vertex3(-0.3f, 0.3f, 0f);
		GL.Vertex3(0.3f, 0.3f, 0f);
		GL.Vertex3(0.3f, 0.3f, 0f);
		GL.Vertex3(-0.3f, -0.3f, 0f);
		GL.Vertex3(-0.3f, -0.3f, 0f);
		GL.Vertex3(0.3f, -0.3f, 0f);
		GL.Vertex3(-1f, 0f, 0f);
		GL.Vertex3(-0.4f, 0f, 0f);
		GL.Vertex3(-0.4f, 0f, 0f);
		GL.Vertex3(-1f, -0.6f, 0f);
		GL.Vertex3(-1f, -0.6f, 0f);
		GL.Vertex3(-0.4f, -0.6f, 0f);
		GL.End();
	}
}
