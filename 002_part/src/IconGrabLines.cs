/*
 * Draws five separate white strokes with Unity's immediate-mode GL: four near-vertical lines that
 * shrink in height moving left, plus one diagonal at the right.
 */
using UnityEngine;

public class IconGrabLines : GUILine
{
	public override Vector3 GetMinPoint()
	{
		// These corner values match the extreme vertices below: x from -0.495072 to 0.409386, y
		// from -0.504593 to 0.49865.
		return new Vector3(0.409386f, -0.504593f, 0f);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-0.495072f, 0.49865f, 0f);
	}

	public override void OnDrawLines()
	{
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		GL.Vertex3(0.057521f, -0.383861f, 0f);
		GL.Vertex3(0.060378f, 0.49865f, 0f);
		GL.Vertex3(0.16185f, -0.504593f, 0f);
		GL.Vertex3(0.409386f, -0.019041f, 0f);
		GL.Vertex3(-0.126148f, -0.30466f, 0f);
		GL.Vertex3(-0.126148f, 0.14995f, 0f);
		GL.Vertex3(-0.30942f, -0.30942f, 0f);
		GL.Vertex3(-0.3118f, 0.097586f, 0f);
		GL.Vertex3(-0.495072f, -0.376064f, 0f);
		GL.Vertex3(-0.495072f, -0.021421f, 0f);
		GL.End();
	}
}
