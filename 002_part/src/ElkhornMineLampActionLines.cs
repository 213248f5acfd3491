/*
 * Draws the lamp action icon with immediate-mode GL line segments in a unit square centred on the
 * origin: an outer ring, a small inner ring and eight short rays between them.
 */
using UnityEngine;

public class ElkhornMineLampActionLines : GUILine
{
	#region implemented abstract members of GUIComponent

	public override Vector3 GetMinPoint ()
	{
		return new Vector3(0.5f, -0.5f, 0);
	}

	public override Vector3 GetMaxPoint ()
	{
		return new Vector3(-0.5f, 0.5f, 0);
	}

	public override void OnDrawLines ()
	{
		// GL.LINES treats each pair of vertices as one separate segment, so every interior ring
		// point is emitted twice to join neighbouring segments.
		GL.Begin(GL.LINES);
		GL.Color(new Color(1, 1, 1, 1));
		// Outer ring of radius 0.5 in sixteen segments, stepping 22.5 degrees, e.g. 0.5 * sin 22.5
		// = 0.191.
		GL.Vertex3(0, 0.5f, 0);
		GL.Vertex3(-0.191341f, 0.46194f, 0);
		GL.Vertex3(-0.191341f, 0.46194f, 0);
		GL.Vertex3(-0.353553f, 0.353554f, 0);
		GL.Vertex3(-0.353553f, 0.353554f, 0);
		GL.Vertex3(-0.46194f, 0.191342f, 0);
		GL.Vertex3(-0.46194f, 0.191342f, 0);
		GL.Vertex3(-0.5f, 0, 0);
		GL.Vertex3(-0.5f, 0, 0);
		GL.Vertex3(-0.46194f, -0.191342f, 0);
		GL.Vertex3(-0.46194f, -0.191342f, 0);
		GL.Vertex3(-0.353553f, -0.353554f, 0);
		GL.Vertex3(-0.353553f, -0.353554f, 0);
		GL.Vertex3(-0.191342f, -0.46194f, 0);
		GL.Vertex3(-0.191342f, -0.46194f, 0);
		GL.Vertex3(0, -0.5f, 0);
		GL.Vertex3(0, -0.5f, 0);
		GL.Vertex3(0.191342f, -0.46194f, 0);
		GL.Vertex3(0.191342f, -0.46194f, 0);
		GL.Vertex3(0.353553f, -0.353553f, 0);
		GL.Vertex3(0.353553f, -0.353553f, 0);
		GL.Vertex3(0.46194f, -0.191342f, 0);
		GL.Vertex3(0.46194f, -0.191342f, 0);
		GL.Vertex3(0.5f, 0, 0);
		GL.Vertex3(0.5f, 0, 0);
		GL.Vertex3(0.46194f, 0.191342f, 0);
		GL.Vertex3(0.46194f, 0.191342f, 0);
		GL.Vertex3(0.353553f, 0.353553f, 0);
		GL.Vertex3(0.353553f, 0.353553f, 0);
		GL.Vertex3(0.191342f, 0.46194f, 0);
		GL.Vertex3(0.191342f, 0.46194f, 0);
		GL.Vertex3(0, 0.5f, 0);
		// Inner ring of radius 0.105, built with the same sixteen steps.
		GL.Vertex3(0, 0.105f, 0);
		GL.Vertex3(-0.040182f, 0.097007f, 0);
		GL.Vertex3(-0.040182f, 0.097007f, 0);
		GL.Vertex3(-0.074246f, 0.074246f, 0);
		GL.Vertex3(-0.074246f, 0.074246f, 0);
		GL.Vertex3(-0.097007f, 0.040182f, 0);
		GL.Vertex3(-0.097007f, 0.040182f, 0);
		GL.Vertex3(-0.105f, 0, 0);
		GL.Vertex3(-0.105f, 0, 0);
		GL.Vertex3(-0.097007f, -0.040182f, 0);
		GL.Vertex3(-0.097007f, -0.040182f, 0);
		GL.Vertex3(-0.074246f, -0.074246f, 0);
		GL.Vertex3(-0.074246f, -0.074246f, 0);
		GL.Vertex3(-0.040182f, -0.097007f, 0);
		GL.Vertex3(-0.040182f, -0.097007f, 0);
		GL.Vertex3(0, -0.105f, 0);
		GL.Vertex3(0, -0.105f, 0);
		GL.Vertex3(0.040182f, -0.097007f, 0);
		GL.Vertex3(0.040182f, -0.097007f, 0);
		GL.Vertex3(0.074246f, -0.074246f, 0);
		GL.Vertex3(0.074246f, -0.074246f, 0);
		GL.Vertex3(0.097007f, -0.040182f, 0);
		GL.Vertex3(0.097007f, -0.040182f, 0);
		GL.Vertex3(0.105f, 0, 0);
		GL.Vertex3(0.105f, 0, 0);
		GL.Vertex3(0.097007f, 0.040182f, 0);
		GL.Vertex3(0.097007f, 0.040182f, 0);
		GL.Vertex3(0.074246f, 0.074246f, 0);
		GL.Vertex3(0.074246f, 0.074246f, 0);
		GL.Vertex3(0.040182f, 0.097007f, 0);
		GL.Vertex3(0.040182f, 0.097007f, 0);
		GL.Vertex3(0, 0.105f, 0);
		// Four axis-aligned rays running from radius 0.2 to 0.3.
		GL.Vertex3(0, 0.2f, 0);
		GL.Vertex3(0, 0.3f, 0);
		GL.Vertex3(-0.2f, 0, 0);
		GL.Vertex3(-0.3f, 0, 0);
		GL.Vertex3(0, -0.2f, 0);
		GL.Vertex3(0, -0.3f, 0);
		GL.Vertex3(0.2f, 0, 0);
		GL.Vertex3(0.3f, 0, 0);
		// Four diagonal rays over the same radii, e.g. 0.2 * cos 45 = 0.141 and 0.3 * cos 45 =
		// 0.212.
		GL.Vertex3(-0.141421f, 0.141421f, 0);
		GL.Vertex3(-0.212132f, 0.212132f, 0);
		GL.Vertex3(-0.141421f, -0.141421f, 0);
		GL.Vertex3(-0.212132f, -0.212132f, 0);
		GL.Vertex3(0.141421f, -0.141421f, 0);
		GL.Vertex3(0.212132f, -0.212132f, 0);
		GL.Vertex3(0.141421f, 0.141421f, 0);
		GL.Vertex3(0.212132f, 0.212132f, 0);
		GL.End();
	}

	#endregion
}
