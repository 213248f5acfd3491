/*
 * Draws a white three-segment zigzag with GL lines: from (1, 0.3) down to (0, -0.3), straight up
 * to (0, 0.3), then down to (-1, -0.3); the bound methods span x ±1 and y ±0.3.
 */
using UnityEngine;

public class IconBreakerLines : GUILine {
    public override Vector3 GetMinPoint() {
        return new Vector3(1.000000f, -0.300000f, 0.000000f);
    }
    public override Vector3 GetMaxPoint() {
        return new Vector3(-1.000000f, 0.300000f, 0.000000f);
    }
    public override void OnDrawLines() {
        GL.Begin (GL.LINES);
        GL.Color (new Color(1.000000f, 1.000000f, 1.000000f ,1f));
        GL.Vertex3 (1.000000f, 0.300000f, 0.000000f);
        GL.Vertex3 (0.000000f, -0.300000f, 0.000000f);

		GL.Vertex3 (0.000000f, -0.300000f, 0.000000f);
        GL.Vertex3 (0.000000f, 0.300000f, 0.000000f);

		GL.Vertex3 (0.000000f, 0.300000f, 0.000000f);
        GL.Vertex3 (-1.000000f, -0.300000f, 0.000000f);
        GL.End();
    }
}
