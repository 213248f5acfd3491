/*
 * Draws a white downward arrow in GL lines: a chevron from (-0.5, -0.2) down to the tip at (0,
 * -0.7) and back up to (0.5, -0.2), plus a shaft from (0, 0.7) down to that tip.
 */
using UnityEngine;

public class IconDownLines : GUILine {
    public override Vector3 GetMinPoint() {
        return new Vector3(0.500000f, -0.700000f, 0.000000f);
    }
    public override Vector3 GetMaxPoint() {
        return new Vector3(-0.500000f, 0.700000f, 0.000000f);
    }
    public override void OnDrawLines() {
        GL.Begin (GL.LINES);
        GL.Color (new Color(1.000000f, 1.000000f, 1.000000f ,1f));
        GL.Vertex3 (-0.500000f, -0.200000f, 0.000000f);
        GL.Vertex3 (0.000000f, -0.700000f, 0.000000f);

		GL.Vertex3 (0.000000f, -0.700000f, 0.000000f);
        GL.Vertex3 (0.500000f, -0.200000f, 0.000000f);

		GL.Vertex3 (0.000000f, 0.700000f, 0.000000f);
        GL.Vertex3 (0.000000f, -0.700000f, 0.000000f);
        GL.End();
    }
}
