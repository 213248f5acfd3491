/*
 * Draws a white icon in GL lines: a box from x -0.4 to 0.8 and y -0.8 to 0.8 whose left side has a
 * gap between y -0.3 and 0.3, and an arrow entering the box through that gap.
 */
using UnityEngine;

public class IconEnterLines : GUILine {
    public override Vector3 GetMinPoint() {
        return new Vector3(0.800000f, -0.800000f, 0.000000f);
    }
    public override Vector3 GetMaxPoint() {
        return new Vector3(-1.000000f, 0.800000f, 0.000000f);
    }
    public override void OnDrawLines() {
        GL.Begin (GL.LINES);
        GL.Color (new Color(1.000000f, 1.000000f, 1.000000f ,1f));
        // The box is one open path from the top of the gap, round the top, right side and bottom,
        // to the bottom of the gap.
        GL.Vertex3 (-0.400000f, 0.300000f, 0.000000f);
        GL.Vertex3 (-0.400000f, 0.800000f, 0.000000f);

		GL.Vertex3 (-0.400000f, 0.800000f, 0.000000f);
        GL.Vertex3 (0.800000f, 0.800000f, 0.000000f);

		GL.Vertex3 (0.800000f, 0.800000f, 0.000000f);
        GL.Vertex3 (0.800000f, -0.800000f, 0.000000f);

		GL.Vertex3 (0.800000f, -0.800000f, 0.000000f);
        GL.Vertex3 (-0.400000f, -0.800000f, 0.000000f);

		GL.Vertex3 (-0.400000f, -0.800000f, 0.000000f);
        GL.Vertex3 (-0.400000f, -0.300000f, 0.000000f);

		// The shaft runs from x -1 to the head at (0.3, 0), and both head strokes fall back to x
		// -0.1, so the arrow points right into the box.
		GL.Vertex3 (-1.000000f, 0.000000f, 0.000000f);
        GL.Vertex3 (0.300000f, 0.000000f, 0.000000f);

		GL.Vertex3 (0.300000f, 0.000000f, 0.000000f);
        GL.Vertex3 (-0.100000f, 0.400000f, 0.000000f);

		GL.Vertex3 (0.300000f, 0.000000f, 0.000000f);
        GL.Vertex3 (-0.100000f, -0.400000f, 0.000000f);
        GL.End();
    }
}
