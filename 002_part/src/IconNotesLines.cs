/*
 * Draws a ten-edge outline of two side-by-side panels with zigzag top and bottom edges, a vertical
 * divider at x = 0, and two short two-segment strokes on each panel.
 */
using UnityEngine;

public class IconNotesLines : GUILine
{
	public override Vector3 GetMinPoint()
	{
		return new Vector3(0.8f, -0.6f, 0f);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-0.8f, 0.7f, 0f);
	}

	public override void OnDrawLines()
	{
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		GL.Vertex3(-0.3f, 0.7f, 0f);
		GL.Vertex3(-0.8f, 0.6f, 0f);
		GL.Vertex3(-0.8f, 0.6f, 0f);
		GL.Vertex3(-0.8f, -0.6f, 0f);
		GL.Vertex3(-0.8f, -0.6f, 0f);
		GL.Vertex3(-0.3f, -0.5f, 0f);
		GL.Vertex3(-0.3f, -0.5f, 0f);
		GL.Vertex3(0f, -0.6f, 0f);
		GL.Vertex3(0f, -0.6f, 0f);
		GL.Vertex3(0.3f, -0.5f, 0f);
		GL.Vertex3(0.3f, -0.5f, 0f);
		GL.Vertex3(0.8f, -0.6f, 0f);
		GL.Vertex3(0.8f, -0.6f, 0f);
		GL.Vertex3(0.8f, 0.6f, 0f);
		GL.Vertex3(0.8f, 0.6f, 0f);
		GL.Vertex3(0.3f, 0.7f, 0f);
		GL.Vertex3(0.3f, 0.7f, 0f);
		GL.Vertex3(0f, 0.6f, 0f);
		GL.Vertex3(0f, 0.6f, 0f);
		GL.Vertex3(-0.3f, 0.7f, 0f);
		// The divider joins the outline's lower middle vertex (0, -0.6) to its upper one (0, 0.6).
		GL.Vertex3(0f, -0.6f, 0f);
		GL.Vertex3(0f, 0.6f, 0f);
		// The right-panel strokes sit near y = 0 and y = -0.2; the left-panel pair below repeats
		// them with x negated and y raised by 0.5, e.g. (0.3, 0) becomes (-0.300001, 0.5).
		GL.Vertex3(0.608446f, -0.061689f, 0f);
		GL.Vertex3(0.3f, 0f, 0f);
		GL.Vertex3(0.3f, 0f, 0f);
		GL.Vertex3(0.145995f, -0.051335f, 0f);
		GL.Vertex3(0.608446f, -0.261689f, 0f);
		GL.Vertex3(0.3f, -0.2f, 0f);
		GL.Vertex3(0.3f, -0.2f, 0f);
		GL.Vertex3(0.145995f, -0.251335f, 0f);
		GL.Vertex3(-0.608446f, 0.438311f, 0f);
		GL.Vertex3(-0.300001f, 0.5f, 0f);
		GL.Vertex3(-0.300001f, 0.5f, 0f);
		GL.Vertex3(-0.145996f, 0.448665f, 0f);
		GL.Vertex3(-0.608446f, 0.238311f, 0f);
		GL.Vertex3(-0.300001f, 0.3f, 0f);
		GL.Vertex3(-0.300001f, 0.3f, 0f);
		GL.Vertex3(-0.145996f, 0.248665f, 0f);
		GL.End();
	}
}
