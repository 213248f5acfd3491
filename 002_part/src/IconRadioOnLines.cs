/*
 * Draws an X from the diagonals of the ±0.6 square, plus a stem from (0, -0.2) to (0, -1); the
 * stem sets the reported y bound of -1.
 */
using UnityEngine;

public class IconRadioOnLines : GUILine
{
	public override Vector3 GetMinPoint()
	{
		return new Vector3(0.6f, -1f, 0f);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-0.6f, 0.6f, 0f);
	}

	public override void OnDrawLines()
	{
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		GL.Vertex3(-0.6f, 0.6f, 0f);
		GL.Vertex3(0.6f, -0.6f, 0f);
		GL.Vertex3(-0.6f, -0.6f, 0f);
		GL.Vertex3(0.6f, 0.6f, 0f);
		GL.Vertex3(0f, -0.2f, 0f);
		GL.Vertex3(0f, -1f, 0f);
		GL.End();
	}
}
