/*
 * Draws a white four-sided outline with GL lines and reports fixed bounds for it through the
 * GUILine overrides.
 */
using UnityEngine;

public class NavTestEmblem : GUILine {
	public override Vector3 GetMinPoint()
	{
		return new Vector3(0.014142f, -0.044142f, 0.0f);
	}
	
	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-0.014142f, 0.014142f, 0.0f);
	}
	
	public override void OnDrawLines()
	{
		// Four vertex pairs trace a closed loop: top, left, a lower bottom point, right, and back
		// to the top.
		GL.Begin(GL.LINES);
		GL.Color(new Color(1.0f, 1.0f, 1.0f, 1.00f));
		GL.Vertex3(0.0f, 0.014142f, 0.0f);
		GL.Vertex3(-0.014142f, 0.0f, 0.0f);
		
		GL.Vertex3(-0.014142f, 0.0f, 0.0f);
		GL.Vertex3(0.0f, -0.044142f, 0.0f);
		
		GL.Vertex3(0.0f, -0.044142f, 0.0f);
		GL.Vertex3(0.014142f, 0.0f, 0.0f);
		
		GL.Vertex3(0.014142f, 0.0f, 0.0f);
		GL.Vertex3(0.0f, 0.014142f, 0.0f);
		GL.End();
	}
}
