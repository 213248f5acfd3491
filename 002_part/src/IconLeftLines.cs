/*
 * Draws a left-pointing arrow from three white segments: two arrowhead edges meeting at the tip
 * (-0.7, 0), and a shaft from (0.7, 0) to that tip.
 */
using UnityEngine;

public class IconLeftLines : GUILine
{
	public override Vector3 GetMinPoint()
	{
		return new Vector3(0.7f, -0.5f, 0f);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-0.7f, 0.5f, 0f);
	}

	public override void OnDrawLines()
	{
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		GL.Vertex3(-0.2f, -0.5f, 0f);
		GL.Vertex3(-0.7f, 0f, 0f);
		GL.Vertex3(-0.7f, 0f, 0f);
		GL.Vertex3(-0.2f, 0.5f, 0f);
		GL.Vertex3(0.7f, 0f, 0f);
		GL.Vertex3(-0.7f, 0f, 0f);
		GL.End();
	}
}
