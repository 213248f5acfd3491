/*
 * Draws a white line icon with GL immediate mode: a large closed outline and a smaller loop inside
 * it, joined by two strokes. An open path leaves the outline's lower right, reaches out to x
 * 0.797998 and returns to its upper right, and the whole figure is mirrored about y = 0.
 */
using UnityEngine;

public class IconAudioLines : GUILine {
    /// <summary>
    /// Both corners come from the extreme vertices below: 0.797998 is the tip of the open path,
    /// -0.770148 the outline's left edge, and ±0.700134 its top and bottom, so changing the drawing
    /// means updating these too.
    /// </summary>
    public override Vector3 GetMinPoint() {
        return new Vector3(0.797998f, -0.700134f, 0.000000f);
    }
    public override Vector3 GetMaxPoint() {
        return new Vector3(-0.770148f, 0.700134f, 0.000000f);
    }
    public override void OnDrawLines() {
        // GL.LINES turns every two consecutive Vertex3 calls into one separate segment, so each
        // joint in a path is emitted twice.
        GL.Begin (GL.LINES);
        GL.Color (new Color(1.000000f, 1.000000f, 1.000000f ,1f));
        // Sixteen segments trace a closed outline around (-0.420081, 0), reaching 0.35 either way
        // in x and 0.700134 in y; the last segment ends on the starting vertex.
        GL.Vertex3 (-0.420081f, 0.700134f, 0.000000f);
        GL.Vertex3 (-0.286116f, 0.646840f, 0.000000f);

        GL.Vertex3 (-0.286116f, 0.646840f, 0.000000f);
        GL.Vertex3 (-0.172546f, 0.495070f, 0.000000f);

        GL.Vertex3 (-0.172546f, 0.495070f, 0.000000f);
        GL.Vertex3 (-0.096661f, 0.267930f, 0.000000f);

        GL.Vertex3 (-0.096661f, 0.267930f, 0.000000f);
        GL.Vertex3 (-0.070013f, 0.000000f, 0.000000f);

        GL.Vertex3 (-0.070013f, 0.000000f, 0.000000f);
        GL.Vertex3 (-0.096661f, -0.267930f, 0.000000f);

        GL.Vertex3 (-0.096661f, -0.267930f, 0.000000f);
        GL.Vertex3 (-0.172546f, -0.495070f, 0.000000f);

        GL.Vertex3 (-0.172546f, -0.495070f, 0.000000f);
        GL.Vertex3 (-0.286116f, -0.646840f, 0.000000f);

        GL.Vertex3 (-0.286116f, -0.646840f, 0.000000f);
        GL.Vertex3 (-0.420081f, -0.700134f, 0.000000f);

        GL.Vertex3 (-0.420081f, -0.700134f, 0.000000f);
        GL.Vertex3 (-0.554046f, -0.646840f, 0.000000f);

        GL.Vertex3 (-0.554046f, -0.646840f, 0.000000f);
        GL.Vertex3 (-0.667616f, -0.495070f, 0.000000f);

        GL.Vertex3 (-0.667616f, -0.495070f, 0.000000f);
        GL.Vertex3 (-0.743500f, -0.267930f, 0.000000f);

        GL.Vertex3 (-0.743500f, -0.267930f, 0.000000f);
        GL.Vertex3 (-0.770148f, 0.000000f, 0.000000f);

        GL.Vertex3 (-0.770148f, 0.000000f, 0.000000f);
        GL.Vertex3 (-0.743500f, 0.267930f, 0.000000f);

        GL.Vertex3 (-0.743500f, 0.267930f, 0.000000f);
        GL.Vertex3 (-0.667616f, 0.495070f, 0.000000f);

        GL.Vertex3 (-0.667616f, 0.495070f, 0.000000f);
        GL.Vertex3 (-0.554046f, 0.646840f, 0.000000f);

        GL.Vertex3 (-0.554046f, 0.646840f, 0.000000f);
        GL.Vertex3 (-0.420081f, 0.700134f, 0.000000f);

        // Eight segments form a smaller closed loop on the same centre, spanning x -0.525101 to
        // -0.315060 and y ±0.210040.
        GL.Vertex3 (-0.420081f, 0.210040f, 0.000000f);
        GL.Vertex3 (-0.345820f, 0.148521f, 0.000000f);

        GL.Vertex3 (-0.345820f, 0.148521f, 0.000000f);
        GL.Vertex3 (-0.315060f, 0.000000f, 0.000000f);

        GL.Vertex3 (-0.315060f, 0.000000f, 0.000000f);
        GL.Vertex3 (-0.345820f, -0.148521f, 0.000000f);

        GL.Vertex3 (-0.345820f, -0.148521f, 0.000000f);
        GL.Vertex3 (-0.420081f, -0.210040f, 0.000000f);

        GL.Vertex3 (-0.420081f, -0.210040f, 0.000000f);
        GL.Vertex3 (-0.494341f, -0.148521f, 0.000000f);

        GL.Vertex3 (-0.494341f, -0.148521f, 0.000000f);
        GL.Vertex3 (-0.525101f, 0.000000f, 0.000000f);

        GL.Vertex3 (-0.525101f, 0.000000f, 0.000000f);
        GL.Vertex3 (-0.494341f, 0.148521f, 0.000000f);

        GL.Vertex3 (-0.494341f, 0.148521f, 0.000000f);
        GL.Vertex3 (-0.420081f, 0.210040f, 0.000000f);

        // These two strokes join the inner loop's top and bottom to the outline vertices at
        // (-0.096661, ±0.267930).
        GL.Vertex3 (-0.420081f, 0.210040f, 0.000000f);
        GL.Vertex3 (-0.096661f, 0.267930f, 0.000000f);

        GL.Vertex3 (-0.096661f, -0.267930f, 0.000000f);
        GL.Vertex3 (-0.420081f, -0.210040f, 0.000000f);

        // Twelve segments run from the outline vertex (-0.286116, -0.646840) right to (0.797998,
        // 0) and back, mirrored, to the outline vertex (-0.286116, 0.646840).
        GL.Vertex3 (-0.286116f, -0.646840f, 0.000000f);
        GL.Vertex3 (0.015000f, -0.409607f, 0.000000f);

        GL.Vertex3 (0.015000f, -0.409607f, 0.000000f);
        GL.Vertex3 (0.225807f, -0.303829f, 0.000000f);

        GL.Vertex3 (0.225807f, -0.303829f, 0.000000f);
        GL.Vertex3 (0.496845f, -0.236323f, 0.000000f);

        GL.Vertex3 (0.496845f, -0.236323f, 0.000000f);
        GL.Vertex3 (0.677537f, -0.236323f, 0.000000f);

        GL.Vertex3 (0.677537f, -0.236323f, 0.000000f);
        GL.Vertex3 (0.767883f, -0.126908f, 0.000000f);

        GL.Vertex3 (0.767883f, -0.126908f, 0.000000f);
        GL.Vertex3 (0.797998f, 0.000000f, 0.000000f);

        GL.Vertex3 (0.797998f, 0.000000f, 0.000000f);
        GL.Vertex3 (0.767883f, 0.126908f, 0.000000f);

        GL.Vertex3 (0.767883f, 0.126908f, 0.000000f);
        GL.Vertex3 (0.677537f, 0.236323f, 0.000000f);

        GL.Vertex3 (0.677537f, 0.236323f, 0.000000f);
        GL.Vertex3 (0.496845f, 0.236323f, 0.000000f);

        GL.Vertex3 (0.496845f, 0.236323f, 0.000000f);
        GL.Vertex3 (0.225807f, 0.303829f, 0.000000f);

        GL.Vertex3 (0.225807f, 0.303829f, 0.000000f);
        GL.Vertex3 (0.015000f, 0.409607f, 0.000000f);

        GL.Vertex3 (0.015000f, 0.409607f, 0.000000f);
        GL.Vertex3 (-0.286116f, 0.646840f, 0.000000f);
		GL.End();
    }
}
