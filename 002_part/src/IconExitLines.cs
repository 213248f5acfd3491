/*
 * Draws a white icon in GL lines: the same gapped box as IconEnterLines, from x -0.4 to 0.8 and y
 * -0.8 to 0.8, with an arrow leaving through the gap in its left side.
 */
using UnityEngine;

public class IconExitLines : GUILine {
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
        // to the bottom of the gap at y -0.3.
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

		// The shaft runs from (0.3, 0) out to the head at (-1, 0), and both head strokes fall back
		// to x -0.6, so the arrow points left, out of the box.
		GL.Vertex3 (0.300000f, 0.000000f, 0.000000f);
        GL.Vertex3 (-1.000000f, 0.000000f, 0.000000f);

		GL.Vertex3 (-1.000000f, 0.000000f, 0.000000f);
        GL.Vertex3 (-0.600000f, -0.400000f, 0.000000f);

		GL.Vertex3 (-1.000000f, 0.000000f, 0.000000f);
        GL.Vertex3 (-0.600000f, 0.400000f, 0.000000f);
        GL.End();
    }
}
