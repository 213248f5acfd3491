/*
 * Two Line subclasses draw fixed wireframes with immediate-mode GL calls in their OnDrawLines
 * overrides and report corner points through GetMinPoint and GetMaxPoint. MarkerRing traces a
 * closed loop in the z = 0 plane, and MarkerStake draws a short zigzag shaft rising along z with a
 * cross at its top. Each override opens and closes its own GL.LINES batch, so no drawing state
 * carries from one call to the next.
 */
using UnityEngine;

public class MarkerRing : Line
{
    public override Vector3 GetMinPoint(){
		return new Vector3(1,-1,0);
	}
	public override Vector3 GetMaxPoint(){
		return new Vector3(-1,1,0);
	}
	public override void OnDrawLines()
	{
		// GL.LINES takes vertices in pairs, each pair making one separate segment, so every inner
		// point appears twice to chain the loop: 64 vertices give 32 segments.
		GL.Begin(GL.LINES);
		// The color set here applies to every vertex that follows until GL.End.
		GL.Color( new Color(1,1,1,1) );
		GL.Vertex3( 0.000000f, 1.000000f, 0);
		GL.Vertex3( -0.195089f, 0.980786f, 0);
		GL.Vertex3( -0.195089f, 0.980786f, 0);
		GL.Vertex3( -0.382682f, 0.923880f, 0);
		GL.Vertex3( -0.382682f, 0.923880f, 0);
		GL.Vertex3( -0.555569f, 0.831470f, 0);
		GL.Vertex3( -0.555569f, 0.831470f, 0);
		GL.Vertex3( -0.707106f, 0.707108f, 0);
		GL.Vertex3( -0.707106f, 0.707108f, 0);
		GL.Vertex3( -0.831469f, 0.555571f, 0);
		GL.Vertex3( -0.831469f, 0.555571f, 0);
		GL.Vertex3( -0.923879f, 0.382684f, 0);
		GL.Vertex3( -0.923879f, 0.382684f, 0);
		GL.Vertex3( -0.980785f, 0.195091f, 0);
		GL.Vertex3( -0.980785f, 0.195091f, 0);
		GL.Vertex3( -1.000000f, 0.000001f, 0);
		GL.Vertex3( -1.000000f, 0.000001f, 0);
		GL.Vertex3( -0.980785f, -0.195089f, 0);
		GL.Vertex3( -0.980785f, -0.195089f, 0);
		GL.Vertex3( -0.923880f, -0.382683f, 0);
		GL.Vertex3( -0.923880f, -0.382683f, 0);
		GL.Vertex3( -0.831470f, -0.555570f, 0);
		GL.Vertex3( -0.831470f, -0.555570f, 0);
		GL.Vertex3( -0.707107f, -0.707106f, 0);
		GL.Vertex3( -0.707107f, -0.707106f, 0);
		GL.Vertex3( -0.555571f, -0.831469f, 0);
		GL.Vertex3( -0.555571f, -0.831469f, 0);
		GL.Vertex3( -0.382684f, -0.923879f, 0);
		GL.Vertex3( -0.382684f, -0.923879f, 0);
		GL.Vertex3( -0.195091f, -0.980785f, 0);
		GL.Vertex3( -0.195091f, -0.980785f, 0);
		GL.Vertex3( 0.000000f, -1.000000f, 0);
		GL.Vertex3( 0.000000f, -1.000000f, 0);
		GL.Vertex3( 0.195090f, -0.980785f, 0);
		GL.Vertex3( 0.195090f, -0.980785f, 0);
		GL.Vertex3( 0.382683f, -0.923880f, 0);
		GL.Vertex3( 0.382683f, -0.923880f, 0);
		GL.Vertex3( 0.555570f, -0.831470f, 0);
		GL.Vertex3( 0.555570f, -0.831470f, 0);
		GL.Vertex3( 0.707107f, -0.707107f, 0);
		GL.Vertex3( 0.707107f, -0.707107f, 0);
		GL.Vertex3( 0.831470f, -0.555570f, 0);
		GL.Vertex3( 0.831470f, -0.555570f, 0);
		GL.Vertex3( 0.923880f, -0.382683f, 0);
		GL.Vertex3( 0.923880f, -0.382683f, 0);
		GL.Vertex3( 0.980785f, -0.195090f, 0);
		GL.Vertex3( 0.980785f, -0.195090f, 0);
		GL.Vertex3( 1.000000f, 0.000000f, 0);
		GL.Vertex3( 1.000000f, 0.000000f, 0);
		GL.Vertex3( 0.980785f, 0.195090f, 0);
		GL.Vertex3( 0.980785f, 0.195090f, 0);
		GL.Vertex3( 0.923880f, 0.382683f, 0);
		GL.Vertex3( 0.923880f, 0.382683f, 0);
		GL.Vertex3( 0.831470f, 0.555570f, 0);
		GL.Vertex3( 0.831470f, 0.555570f, 0);
		GL.Vertex3( 0.707107f, 0.707107f, 0);
		GL.Vertex3( 0.707107f, 0.707107f, 0);
		GL.Vertex3( 0.555570f, 0.831470f, 0);
		GL.Vertex3( 0.555570f, 0.831470f, 0);
		GL.Vertex3( 0.382683f, 0.923880f, 0);
		GL.Vertex3( 0.382683f, 0.923880f, 0);
		GL.Vertex3( 0.195090f, 0.980785f, 0);
		GL.Vertex3( 0.195090f, 0.980785f, 0);
		// Ending on the starting point (0,1,0) joins the last segment to the first and closes the
		// loop.
		GL.Vertex3( 0.000000f, 1.000000f, 0);
		GL.End();
	}
};

public class MarkerStake : Line
{
    public override Vector3 GetMinPoint(){
		return new Vector3(0.05f,-0.05f,0);
	}
	public override Vector3 GetMaxPoint(){
		return new Vector3(-0.05f,0.05f,0.6f);
	}
    public override void OnDrawLines()
	{
		// Same pairing as the ring: 12 vertices give 6 segments.
		GL.Begin(GL.LINES);
		GL.Color( new Color(0.756863f,0.690196f,0.596078f,1) );
		// The first four segments chain from z = 0 up to z = 0.6, with small sideways offsets at z
		// = 0.15 and z = 0.45 that make the shaft zigzag.
		GL.Vertex3( 0.000000f, 0.000000f, 0.000000f);
		GL.Vertex3( 0.006075f, -0.010125f, 0.150000f);
		GL.Vertex3( 0.006075f, -0.010125f, 0.150000f);
		GL.Vertex3( 0.000000f, 0.000000f, 0.300000f);
		GL.Vertex3( 0.000000f, 0.000000f, 0.300000f);
		GL.Vertex3( -0.008100f, 0.006075f, 0.450000f);
		GL.Vertex3( -0.008100f, 0.006075f, 0.450000f);
		GL.Vertex3( 0.000000f, 0.000000f, 0.600000f);
		// The last two segments are not chained to the shaft or to each other: one runs along x
		// and one along y, each 0.1 long, and they cross at (0,0,0.6), the top of the shaft.
		GL.Vertex3( 0.050000f, 0.000000f, 0.600000f);
		GL.Vertex3( -0.050000f, 0.000000f, 0.600000f);
		GL.Vertex3( 0.000000f, 0.050000f, 0.600000f);
		GL.Vertex3( 0.000000f, -0.050000f, 0.600000f);
		GL.End();
	}
}
