/*
 * Draws a line icon for the gas station lamp with immediate-mode GL: an outer ring, a small inner
 * ring and eight short spokes between them, all flat at z 0. GetMinPoint and GetMaxPoint report
 * corners at plus and minus half a unit, the extent the outer ring reaches.
 */
using UnityEngine;

public class GasStationLampActionLines : GUILine 
{
	public override Vector3 GetMinPoint()
	{
		return new Vector3(0.5f, -0.5f, 0f);
	}
	
	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-0.5f, 0.5f, 0f);
	}
	
	public override void OnDrawLines()
	{
		// GL.LINES takes vertices in pairs, and each pair is one separate segment. That is why
		// every ring point is sent twice: once to end one segment and once to start the next.
		GL.Begin(GL.LINES);
		// One opaque white colour applies to every vertex that follows.
		GL.Color(new Color(1f, 1f, 1f, 1f));

		// Outer ring: sixteen segments around a circle of radius 0.5, starting and ending at (0,
		// 0.5).
		GL.Vertex3(0f, 0.5f, 0f);
		GL.Vertex3(-0.191341f, 0.46194f, 0f);
		GL.Vertex3(-0.191341f, 0.46194f, 0f);
		GL.Vertex3(-0.353553f, 0.353554f, 0f);
		GL.Vertex3(-0.353553f, 0.353554f, 0f);
		GL.Vertex3(-0.46194f, 0.191342f, 0f);
		GL.Vertex3(-0.46194f, 0.191342f, 0f);
		GL.Vertex3(-0.5f, 0f, 0f);
		GL.Vertex3(-0.5f, 0f, 0f);
		GL.Vertex3(-0.46194f, -0.191342f, 0f);
		GL.Vertex3(-0.46194f, -0.191342f, 0f);
		GL.Vertex3(-0.353553f, -0.353554f, 0f);
		GL.Vertex3(-0.353553f, -0.353554f, 0f);
		GL.Vertex3(-0.191342f, -0.46194f, 0f);
		GL.Vertex3(-0.191342f, -0.46194f, 0f);
		GL.Vertex3(0f, -0.5f, 0f);
		GL.Vertex3(0f, -0.5f, 0f);
		GL.Vertex3(0.191342f, -0.46194f, 0f);
		GL.Vertex3(0.191342f, -0.46194f, 0f);
		GL.Vertex3(0.353553f, -0.353553f, 0f);
		GL.Vertex3(0.353553f, -0.353553f, 0f);
		GL.Vertex3(0.46194f, -0.191342f, 0f);
		GL.Vertex3(0.46194f, -0.191342f, 0f);
		GL.Vertex3(0.5f, 0f, 0f);
		GL.Vertex3(0.5f, 0f, 0f);
		GL.Vertex3(0.46194f, 0.191342f, 0f);
		GL.Vertex3(0.46194f, 0.191342f, 0f);
		GL.Vertex3(0.353553f, 0.353553f, 0f);
		GL.Vertex3(0.353553f, 0.353553f, 0f);
		GL.Vertex3(0.191342f, 0.46194f, 0f);
		GL.Vertex3(0.191342f, 0.46194f, 0f);
		GL.Vertex3(0f, 0.5f, 0f);
		// Inner ring: the same sixteen-segment circle scaled down to radius 0.105.
		GL.Vertex3(0f, 0.105f, 0f);
		GL.Vertex3(-0.040182f, 0.097007f, 0f);
		GL.Vertex3(-0.040182f, 0.097007f, 0f);
		GL.Vertex3(-0.074246f, 0.074246f, 0f);
		GL.Vertex3(-0.074246f, 0.074246f, 0f);
		GL.Vertex3(-0.097007f, 0.040182f, 0f);
		GL.Vertex3(-0.097007f, 0.040182f, 0f);
		GL.Vertex3(-0.105f, 0f, 0f);
		GL.Vertex3(-0.105f, 0f, 0f);
		GL.Vertex3(-0.097007f, -0.040182f, 0f);
		GL.Vertex3(-0.097007f, -0.040182f, 0f);
		GL.Vertex3(-0.074246f, -0.074246f, 0f);
		GL.Vertex3(-0.074246f, -0.074246f, 0f);
		GL.Vertex3(-0.040182f, -0.097007f, 0f);
		GL.Vertex3(-0.040182f, -0.097007f, 0f);
		GL.Vertex3(0f, -0.105f, 0f);
		GL.Vertex3(0f, -0.105f, 0f);
		GL.Vertex3(0.040182f, -0.097007f, 0f);
		GL.Vertex3(0.040182f, -0.097007f, 0f);
		GL.Vertex3(0.074246f, -0.074246f, 0f);
		GL.Vertex3(0.074246f, -0.074246f, 0f);
		GL.Vertex3(0.097007f, -0.040182f, 0f);
		GL.Vertex3(0.097007f, -0.040182f, 0f);
		GL.Vertex3(0.105f, 0f, 0f);
		GL.Vertex3(0.105f, 0f, 0f);
		GL.Vertex3(0.097007f, 0.040182f, 0f);
		GL.Vertex3(0.097007f, 0.040182f, 0f);
		GL.Vertex3(0.074246f, 0.074246f, 0f);
		GL.Vertex3(0.074246f, 0.074246f, 0f);
		GL.Vertex3(0.040182f, 0.097007f, 0f);
		GL.Vertex3(0.040182f, 0.097007f, 0f);
		GL.Vertex3(0f, 0.105f, 0f);
		// Eight spokes spaced every 45 degrees, each running from radius 0.2 out to 0.3. The
		// diagonal ones use 0.141421 and 0.212132, which are 0.2 and 0.3 times cos 45°.
		GL.Vertex3(0f, 0.2f, 0f);
		GL.Vertex3(0f, 0.3f, 0f);
		GL.Vertex3(-0.2f, 0f, 0f);
		GL.Vertex3(-0.3f, 0f, 0f);
		GL.Vertex3(0f, -0.2f, 0f);
		GL.Vertex3(0f, -0.3f, 0f);
		GL.Vertex3(0.2f, 0f, 0f);
		GL.Vertex3(0.3f, 0f, 0f);
		GL.Vertex3(-0.141421f, 0.141421f, 0f);
		GL.Vertex3(-0.212132f, 0.212132f, 0f);
		GL.Vertex3(-0.141421f, -0.141421f, 0f);
		GL.Vertex3(-0.212132f, -0.212132f, 0f);
		GL.Vertex3(0.141421f, -0.141421f, 0f);
		GL.Vertex3(0.212132f, -0.212132f, 0f);
		GL.Vertex3(0.141421f, 0.141421f, 0f);
		GL.Vertex3(0.212132f, 0.212132f, 0f);

		// GL.End closes the batch opened by GL.Begin, and every GL.Vertex3 call must fall between
		// the two.
		GL.End();
	}
}
