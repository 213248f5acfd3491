/*
 * Draws a white line icon in GL immediate mode: a ten-segment closed outline, two open
 * five-segment curls inside it that mirror each other about x = 0, and one vertical stroke up from
 * the bottom. GetMinPoint and GetMaxPoint give x ±1 and y from -1 up to the outline's top at
 * 0.863117.
 */
using UnityEngine;

public class IconDogSniffLines : GUILine {
    public override Vector3 GetMinPoint() {
        return new Vector3(1.000000f, -1.000000f, 0.000000f);
    }
    public override Vector3 GetMaxPoint() {
        return new Vector3(-1.000000f, 0.863117f, 0.000000f);
    }
    public override void OnDrawLines() {
        GL.Begin (GL.LINES);
        GL.Color (new Color(1.000000f, 1.000000f, 1.000000f ,1f));
        // The side and bottom vertices, such as (±1, 0), (±0.866025, -0.5) and (0, -1), lie on the
        // unit circle, while the top ones are pulled in: (±0.5, 0.780950) sits below the circle's
        // 0.866 at that x.
        GL.Vertex3 (0.000000f, 0.863117f, 0.000000f);
        GL.Vertex3 (-0.500001f, 0.780949f, 0.000000f);

		GL.Vertex3 (-0.500001f, 0.780949f, 0.000000f);
        GL.Vertex3 (-0.866026f, 0.499999f, 0.000000f);

		GL.Vertex3 (-0.866026f, 0.499999f, 0.000000f);
        GL.Vertex3 (-1.000000f, 0.000000f, 0.000000f);

		GL.Vertex3 (-1.000000f, 0.000000f, 0.000000f);
        GL.Vertex3 (-0.866025f, -0.500000f, 0.000000f);

		GL.Vertex3 (-0.866025f, -0.500000f, 0.000000f);
        GL.Vertex3 (0.000000f, -1.000000f, 0.000000f);

		GL.Vertex3 (0.000000f, -1.000000f, 0.000000f);
        GL.Vertex3 (0.866025f, -0.500000f, 0.000000f);

		GL.Vertex3 (0.866025f, -0.500000f, 0.000000f);
        GL.Vertex3 (1.000000f, 0.000000f, 0.000000f);

		GL.Vertex3 (1.000000f, 0.000000f, 0.000000f);
        GL.Vertex3 (0.866025f, 0.500000f, 0.000000f);

		GL.Vertex3 (0.866025f, 0.500000f, 0.000000f);
        GL.Vertex3 (0.500000f, 0.780950f, 0.000000f);

		GL.Vertex3 (0.500000f, 0.780950f, 0.000000f);
        GL.Vertex3 (0.000000f, 0.863117f, 0.000000f);

		// The curl starts on the outline vertex (0.866025, -0.5), heads in to (0.382030,
		// -0.220565), turns up and out to (0.726960, 0.059501), and ends open at (0.673570,
		// -0.131516); the next block repeats it with x negated.
		GL.Vertex3 (0.866025f, -0.500000f, 0.000000f);
        GL.Vertex3 (0.382030f, -0.220565f, 0.000000f);

		GL.Vertex3 (0.382030f, -0.220565f, 0.000000f);
        GL.Vertex3 (0.277337f, 0.030118f, 0.000000f);

		GL.Vertex3 (0.277337f, 0.030118f, 0.000000f);
        GL.Vertex3 (0.401632f, 0.242622f, 0.000000f);

		GL.Vertex3 (0.401632f, 0.242622f, 0.000000f);
        GL.Vertex3 (0.726960f, 0.059501f, 0.000000f);

		GL.Vertex3 (0.726960f, 0.059501f, 0.000000f);
        GL.Vertex3 (0.673570f, -0.131516f, 0.000000f);

		GL.Vertex3 (-0.866025f, -0.500000f, 0.000000f);
        GL.Vertex3 (-0.382030f, -0.220565f, 0.000000f);

		GL.Vertex3 (-0.382030f, -0.220565f, 0.000000f);
        GL.Vertex3 (-0.277337f, 0.030117f, 0.000000f);

		GL.Vertex3 (-0.277337f, 0.030117f, 0.000000f);
        GL.Vertex3 (-0.401632f, 0.242622f, 0.000000f);

		GL.Vertex3 (-0.401632f, 0.242622f, 0.000000f);
        GL.Vertex3 (-0.726960f, 0.059501f, 0.000000f);

		GL.Vertex3 (-0.726960f, 0.059501f, 0.000000f);
        GL.Vertex3 (-0.673570f, -0.131516f, 0.000000f);

		// Stroke from the outline's bottom vertex (0, -1) up to y -0.222034, between the two
		// curls.
		GL.Vertex3 (0.000000f, -1.000000f, 0.000000f);
        GL.Vertex3 (0.000000f, -0.222034f, 0.000000f);
        GL.End();
    }
}
