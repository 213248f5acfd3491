/*
 * Draws a fixed white line figure with Unity's immediate-mode GL calls for a GUILine base class.
 * The figure has four short ticks along the axes around the centre, plus stroked shapes near the
 * top, bottom, left and right edges of a roughly two-unit square. GetMinPoint and GetMaxPoint
 * return constants taken from the outermost x and y values among the drawn vertices. OnDrawLines
 * emits every segment between one GL.Begin and GL.End.
 */
using UnityEngine;

public class JulianOverworldCompass : GUILine
{
	public override Vector3 GetMinPoint ()
	{
		return new Vector3( 1.002502f, -1.001659f, 0 );
	}

	public override Vector3 GetMaxPoint ()
	{
		return new Vector3( -1f, 0.992256f, 0 );
	}

	public override void OnDrawLines ()
	{
		// GL.LINES reads vertices two at a time, each pair an independent segment, so connected
		// strokes repeat their shared point as the end of one pair and the start of the next.
		GL.Begin( GL.LINES );
		GL.Color( new Color( 1, 1, 1, 1f ) );
		// Axis ticks run from 0.2 to 0.5 out from the centre: left and up here, right and down at
		// the end of the list.
		GL.Vertex3( -0.2f, 0f, 0f );
		GL.Vertex3( -0.5f, 0f, 0f );
		GL.Vertex3( 0f, 0.2f, 0f );
		GL.Vertex3( 0f, 0.5f, 0f );
		GL.Vertex3( -0.11259f, 0.767077f, 0 );
		GL.Vertex3( -0.11259f, 0.992256f, 0 );
		GL.Vertex3( -0.11259f, 0.992256f, 0 );
		GL.Vertex3( 0.112589f, 0.767077f, 0 );
		GL.Vertex3( 0.112589f, 0.767077f, 0 );
		GL.Vertex3( 0.112589f, 0.992256f, 0 );
		GL.Vertex3( -0.112879f, -0.930219f, 0 );
		GL.Vertex3( -0.079779f, -0.972702f, 0 );
		GL.Vertex3( -0.079779f, -0.972702f, 0 );
		GL.Vertex3( 0.000133f, -1.001659f, 0 );
		GL.Vertex3( 0.000133f, -1.001659f, 0 );
		GL.Vertex3( 0.080045f, -0.972702f, 0 );
		GL.Vertex3( 0.080045f, -0.972702f, 0 );
		GL.Vertex3( 0.113146f, -0.902792f, 0 );
		GL.Vertex3( 0.113146f, -0.902792f, 0 );
		GL.Vertex3( 0.054874f, -0.847542f, 0 );
		GL.Vertex3( 0.054874f, -0.847542f, 0 );
		GL.Vertex3( -0.054607f, -0.847542f, 0 );
		GL.Vertex3( -0.054607f, -0.847542f, 0 );
		GL.Vertex3( -0.11288f, -0.792292f, 0 );
		GL.Vertex3( -0.11288f, -0.792292f, 0 );
		GL.Vertex3( -0.079779f, -0.722382f, 0 );
		GL.Vertex3( -0.079779f, -0.722382f, 0 );
		GL.Vertex3( 0.000133f, -0.693424f, 0 );
		GL.Vertex3( 0.000133f, -0.693424f, 0 );
		GL.Vertex3( 0.080045f, -0.722382f, 0 );
		GL.Vertex3( 0.080045f, -0.722382f, 0 );
		GL.Vertex3( 0.113146f, -0.764865f, 0 );
		GL.Vertex3( -1f, -0.146074f, 0 );
		GL.Vertex3( -0.760995f, -0.1f, 0 );
		GL.Vertex3( -0.760995f, -0.1f, 0 );
		GL.Vertex3( -0.860995f, 0f, 0 );
		GL.Vertex3( -0.860995f, 0f, 0 );
		GL.Vertex3( -0.760995f, 0.1f, 0 );
		GL.Vertex3( -0.760995f, 0.1f, 0 );
		GL.Vertex3( -1f, 0.146074f, 0 );
		GL.Vertex3( 1.002502f, -0.103512f, 0 );
		GL.Vertex3( 1.002502f, 0.103512f, 0 );
		GL.Vertex3( 1.002502f, 0.103512f, 0 );
		GL.Vertex3( 0.875415f, 0.103512f, 0 );
		GL.Vertex3( 0.875415f, 0.103512f, 0 );
		GL.Vertex3( 0.875415f, -0.022185f, 0 );
		GL.Vertex3( 0.875415f, 0.103512f, 0 );
		GL.Vertex3( 0.748327f, 0.103512f, 0 );
		GL.Vertex3( 0.748327f, 0.103512f, 0 );
		GL.Vertex3( 0.748327f, -0.103512f, 0 );
		GL.Vertex3( 0.2f, 0f, 0f );
		GL.Vertex3( 0.5f, 0f, 0f );
		GL.Vertex3( 0f, -0.2f, 0f );
		GL.Vertex3( 0f, -0.5f, 0f );
		GL.End();
	}
}
