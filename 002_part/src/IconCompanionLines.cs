/*
 * Draws a white line icon in GL immediate mode, nearly mirrored about x = 0: a six-segment zigzag,
 * four slanted strokes from its corners and two small diamonds above it. The bound x values come
 * from the outer strokes, and the y values ±0.7 from the zigzag ends and diamond tops.
 */
using UnityEngine;

public class IconCompanionLines : GUILine {
    public override Vector3 GetMinPoint() {
        return new Vector3(0.799999f, -0.700000f, 0.000000f);
    }
    public override Vector3 GetMaxPoint() {
        return new Vector3(-0.800001f, 0.700000f, 0.000000f);
    }
    public override void OnDrawLines() {
        GL.Begin (GL.LINES);
        GL.Color (new Color(1.000000f, 1.000000f, 1.000000f ,1f));
        // Zigzag from (0.1, -0.7) up through (0.4, -0.2) and (0.4, 0.2), dipping to (0, -0.2),
        // rising to (-0.4, 0.2) and dropping through (-0.4, -0.2) to (-0.1, -0.7).
        GL.Vertex3 (0.100000f, -0.700000f, 0.000000f);
        GL.Vertex3 (0.400000f, -0.200000f, 0.000000f);

		GL.Vertex3 (0.400000f, -0.200000f, 0.000000f);
        GL.Vertex3 (0.400000f, 0.200000f, 0.000000f);

		GL.Vertex3 (0.400000f, 0.200000f, 0.000000f);
        GL.Vertex3 (0.000000f, -0.200000f, 0.000000f);

		GL.Vertex3 (0.000000f, -0.200000f, 0.000000f);
        GL.Vertex3 (-0.400000f, 0.200000f, 0.000000f);

		GL.Vertex3 (-0.400000f, 0.200000f, 0.000000f);
        GL.Vertex3 (-0.400000f, -0.200000f, 0.000000f);

		GL.Vertex3 (-0.400000f, -0.200000f, 0.000000f);
        GL.Vertex3 (-0.100000f, -0.700000f, 0.000000f);

		// Each stroke starts at a zigzag corner and runs outward: from the lower corners to y -0.7
		// at x ±0.7, from the upper corners to y -0.2 at x ±0.8.
		GL.Vertex3 (-0.400000f, -0.200000f, 0.000000f);
        GL.Vertex3 (-0.700001f, -0.700000f, 0.000000f);

		GL.Vertex3 (0.400000f, -0.200000f, 0.000000f);
        GL.Vertex3 (0.699999f, -0.700000f, 0.000000f);

		GL.Vertex3 (0.400000f, 0.200000f, 0.000000f);
        GL.Vertex3 (0.799999f, -0.200000f, 0.000000f);

		GL.Vertex3 (-0.400000f, 0.200000f, 0.000000f);
        GL.Vertex3 (-0.800001f, -0.200000f, 0.000000f);

		// Two closed diamonds of four segments, centred at (0.4, 0.5) and (-0.4, 0.5), with their
		// points 0.2 from the centre.
		GL.Vertex3 (0.400000f, 0.300000f, 0.000000f);
        GL.Vertex3 (0.600000f, 0.500000f, 0.000000f);

		GL.Vertex3 (0.600000f, 0.500000f, 0.000000f);
        GL.Vertex3 (0.400000f, 0.700000f, 0.000000f);

		GL.Vertex3 (0.400000f, 0.700000f, 0.000000f);
        GL.Vertex3 (0.200000f, 0.500000f, 0.000000f);

		GL.Vertex3 (0.200000f, 0.500000f, 0.000000f);
        GL.Vertex3 (0.400000f, 0.300000f, 0.000000f);

		GL.Vertex3 (-0.400000f, 0.300000f, 0.000000f);
        GL.Vertex3 (-0.200000f, 0.500000f, 0.000000f);

		GL.Vertex3 (-0.200000f, 0.500000f, 0.000000f);
        GL.Vertex3 (-0.400000f, 0.700000f, 0.000000f);

		GL.Vertex3 (-0.400000f, 0.700000f, 0.000000f);
        GL.Vertex3 (-0.600000f, 0.500000f, 0.000000f);

		GL.Vertex3 (-0.600000f, 0.500000f, 0.000000f);
        GL.Vertex3 (-0.400000f, 0.300000f, 0.000000f);
        GL.End();
    }
}
