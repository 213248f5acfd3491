/*
 * Draws a white X from two GL line segments, the diagonals of the square from -0.5 to 0.5 on both
 * axes, crossing at the origin; the bound methods return that square's corners.
 */
using UnityEngine;

public class IconCancelLines : GUILine {
    public override Vector3 GetMinPoint() {
        return new Vector3(0.500000f, -0.500000f, 0.000000f);
    }
    public override Vector3 GetMaxPoint() {
        return new Vector3(-0.500000f, 0.500000f, 0.000000f);
    }
    public override void OnDrawLines() {
        GL.Begin (GL.LINES);
        GL.Color (new Color(1.000000f, 1.000000f, 1.000000f ,1f));
        GL.Vertex3 (-0.500000f, -0.500000f, 0.000000f);
        GL.Vertex3 (0.500000f, 0.500000f, 0.000000f);

		GL.Vertex3 (0.500000f, -0.500000f, 0.000000f);
        GL.Vertex3 (-0.500000f, 0.500000f, 0.000000f);
        GL.End();
    }
}
