/*
 * Draws a fixed line icon with GL.
 */
using UnityEngine;

public class JulianIconTestCompass : GUILine 
{
	/// <summary>
	/// The min and max points return the extreme coordinates used in the vertex list: 1.002502 and
	/// -1.0 on x, and -1.001659 and 0.992256 on y.
	/// </summary>
	public override Vector3 GetMinPoint()
	{
		return new Vector3(1.002502f, -1.001659f, 0);
	}
	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-1.0f, 0.992256f, 0);
	}
	public override void OnDrawLines()
	{
		// GL.LINES joins each consecutive pair of the 54 vertices below into one segment, giving
		// 27 white segments in the icon's local plane.
		GL.Begin(GL.LINES);
		GL.Color(new Color(1,1,1,1));
		
		GL.Vertex3(-0.2f, 0.0f, 0);
		GL.Vertex3(-0.5f, 0.0f, 0);
		GL.Vertex3(0, 0.2f, 0);
		GL.Vertex3(0, 0.5f, 0);
		GL.Vertex3(-0.11259f, 0.767077f, 0);
		GL.Vertex3(-0.11259f, 0.992256f, 0);
		GL.Vertex3(-0.11259f, 0.992256f, 0);
		GL.Vertex3(0.112589f, 0.767077f, 0);
		GL.Vertex3(0.112589f, 0.767077f, 0);
		GL.Vertex3(0.112589f, 0.992256f, 0);
		GL.Vertex3(-0.112879f, -0.930219f, 0);
		GL.Vertex3(-0.079779f, -0.972702f, 0);
		GL.Vertex3(-0.079779f, -0.972702f, 0);
		GL.Vertex3(0.000133f, -1.001659f, 0);
		GL.Vertex3(0.000133f, -1.001659f, 0);
		GL.Vertex3(0.080045f, -0.972702f, 0);
		GL.Vertex3(0.080045f, -0.972702f, 0);
		GL.Vertex3(0.113146f, -0.902792f, 0);
		GL.Vertex3(0.113146f, -0.902792f, 0);
		GL.Vertex3(0.054874f, -0.847542f, 0);
		GL.Vertex3(0.054874f, -0.847542f, 0);
		GL.Vertex3(-0.054607f, -0.847542f, 0);
		GL.Vertex3(-0.054607f, -0.847542f, 0);
		GL.Vertex3(-0.11288f, -0.792292f, 0);
		GL.Vertex3(-0.11288f, -0.792292f, 0);
		GL.Vertex3(-0.079779f, -0.722382f, 0);
		GL.Vertex3(-0.079779f, -0.722382f, 0);
		GL.Vertex3(0.000133f, -0.693424f, 0);
		GL.Vertex3(0.000133f, -0.693424f, 0);
		GL.Vertex3(0.080045f, -0.722382f, 0);
		GL.Vertex3(0.080045f, -0.722382f, 0);
		GL.Vertex3(0.113146f, -0.764865f, 0);
		GL.Vertex3(-1.0f, -0.146074f, 0);
		GL.Vertex3(-0.760995f, -0.1f, 0);
		GL.Vertex3(-0.760995f, -0.1f, 0);
		GL.Vertex3(-0.860995f, 0.0f, 0);
		GL.Vertex3(-0.860995f, 0.0f, 0);
		GL.Vertex3(-0.760995f, 0.1f, 0);
		GL.Vertex3(-0.760995f, 0.1f, 0);
		GL.Vertex3(-1.0f, 0.146074f, 0);
		GL.Vertex3(1.002502f, -0.103512f, 0);
		GL.Vertex3(1.002502f, 0.103512f, 0);
		GL.Vertex3(1.002502f, 0.103512f, 0);
		GL.Vertex3(0.875415f, 0.103512f, 0);
		GL.Vertex3(0.875415f, 0.103512f, 0);
		GL.Vertex3(0.875415f, -0.022185f, 0);
		GL.Vertex3(0.875415f, 0.103512f, 0);
		GL.Vertex3(0.748327f, 0.103512f, 0);
		GL.Vertex3(0.748327f, 0.103512f, 0);
		GL.Vertex3(0.748327f, -0.103512f, 0);
		GL.Vertex3(0.2f, 0.0f, 0);
		GL.Vertex3(0.5f, 0.0f, 0);
		GL.Vertex3(0, -0.2f, 0);
		GL.Vertex3(0, -0.5f, 0);
		
		GL.End();
	}
}
