/*
 * Draws a white line-art icon for the GUILine system: a circle enclosing a curve, a diagonal
 * stroke and two short vertical strokes. The min and max points report the icon's extent, and
 * OnDrawLines sends the vertices to GL as line segments.
 */
using UnityEngine;

public class DistilleryDegaussIcon : GUILine {
	/// <summary>
	/// Together with the max point, this spans -1 to 1 on both axes, matching the circle's radius,
	/// with x given as 1 here and -1 in the max.
	/// </summary>
	public override Vector3 GetMinPoint () {
		return new Vector3(1.0f, -1.0f, 0.0f);
	}
	
	public override Vector3 GetMaxPoint () {
		return new Vector3(-1.0f, 1.0f, 0.0f);
	}
	
	public override void OnDrawLines () {
		// In GL.LINES each consecutive pair of vertices is one segment, which is why every shared
		// endpoint below is repeated.
		GL.Begin(GL.LINES);
		GL.Color(new Color(1.0f, 1.0f, 1.0f, 1.0f));

		// Circle
		GL.Vertex3(0.0f, 1.0f, 0.0f);
		// The circle is a unit-radius twelve-sided polygon with corners every 30 degrees. For
		// example, (0.5, 0.866) is cos 60 and sin 60.
		GL.Vertex3(0.5000010f, 0.8660250f, 0.0f);
		GL.Vertex3(0.5000010f, 0.8660250f, 0.0f);
		GL.Vertex3(0.8660260f, 0.4999990f, 0.0f);
		GL.Vertex3(0.8660260f, 0.4999990f, 0.0f);
		GL.Vertex3(1.0f, 0.0f, 0.0f);

		GL.Vertex3(1.0f, 0.0f, 0.0f);
		GL.Vertex3(0.8660250f, -0.5f, 0.0f);
		GL.Vertex3(0.8660250f, -0.5f, 0.0f);
		GL.Vertex3(0.5f, -0.8660260f, 0.0f);
		GL.Vertex3(0.5f, -0.8660260f, 0.0f);
		GL.Vertex3(0.0f, -1.0f, 0.0f);

		GL.Vertex3(0.0f, -1.0f, 0.0f);
		GL.Vertex3(-0.5f, -0.8660250f, 0.0f);
		GL.Vertex3(-0.5f, -0.8660250f, 0.0f);
		GL.Vertex3(-0.8660250f, -0.5f, 0.0f);
		GL.Vertex3(-0.8660250f, -0.5f, 0.0f);
		GL.Vertex3(-1.0f, 0.0f, 0.0f);
		
		GL.Vertex3(-1.0f, 0.0f, 0.0f);
		GL.Vertex3(-0.8660250f, 0.5f, 0.0f);
		GL.Vertex3(-0.8660250f, 0.5f, 0.0f);
		GL.Vertex3(-0.5f, 0.8660250f, 0.0f);
		GL.Vertex3(-0.5f, 0.8660250f, 0.0f);
		GL.Vertex3(0.0f, 1.0f, 0.0f);
		
		
		// S
		GL.Vertex3(-0.32f, -0.04f, 0.0f);
		// After a straight rise from y -0.04, the curve follows an arc of radius 0.32 about (0,
		// 0.16) in 30-degree steps. It runs from the leftmost point over the top and ends near
		// (0.31, 0.21).
		GL.Vertex3(-0.32f, 0.16f, 0.0f);
		GL.Vertex3(-0.32f, 0.16f, 0.0f);
		GL.Vertex3(-0.27712812921102035f, 0.32f, 0.0f);
		GL.Vertex3(-0.27712812921102035f, 0.32f, 0.0f);
		GL.Vertex3(-0.16f, 0.43712812921102025f, 0.0f);
		GL.Vertex3(-0.16f, 0.43712812921102025f, 0.0f);
		GL.Vertex3(0.0f, 0.48f, 0.0f);
		GL.Vertex3(0.0f, 0.48f, 0.0f);
		GL.Vertex3(0.16f, 0.43712812921102025f, 0.0f);
		GL.Vertex3(0.16f, 0.43712812921102025f, 0.0f);
		GL.Vertex3(0.27712812921102035f, 0.32f, 0.0f);
		GL.Vertex3(0.27712812921102035f, 0.32f, 0.0f);
		GL.Vertex3(0.30713812921102033f, 0.20800000000000002f, 0.0f);
		
		
		// Diagonal
		GL.Vertex3(-0.56f, -0.24f, 0.0f);
		GL.Vertex3(0.56f, 0.16f, 0.0f);
		
		
		// X
		GL.Vertex3(0.32f, -0.4f, 0.0f);
		GL.Vertex3(0.32f, -0.04999999999999999f, 0.0f);
		
		GL.Vertex3(-0.32f, -0.28f, 0.0f);
		GL.Vertex3(-0.32f, -0.4f, 0.0f);
		
		GL.End();
	}
}
