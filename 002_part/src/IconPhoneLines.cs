/*
 * Draws one closed white outline of twenty GL line segments: a curved inner edge and a longer
 * curved outer edge joined at both ends by diagonal pieces. Each vertex after the first is sent
 * twice, and the final segment returns to (0.067424, 0.375865).
 */
using UnityEngine;

public class IconPhoneLines : GUILine
{
	public override Vector3 GetMinPoint()
	{
		return new Vector3(0.721674f, -0.702741f, 0f);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-0.801914f, 0.820846f, 0f);
	}

	public override void OnDrawLines()
	{
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		// The inner edge runs from here to (-0.356933, -0.048492); its first step moves 0.091466
		// in x and -0.091466 in y, an exact 45° diagonal.
		GL.Vertex3(0.067424f, 0.375865f, 0f);
		GL.Vertex3(0.15889f, 0.284399f, 0f);
		GL.Vertex3(0.15889f, 0.284399f, 0f);
		GL.Vertex3(0.361768f, 0.202117f, 0f);
		GL.Vertex3(0.361768f, 0.202117f, 0f);
		GL.Vertex3(0.304376f, 0.009483f, 0f);
		GL.Vertex3(0.304376f, 0.009483f, 0f);
		GL.Vertex3(0.176271f, -0.157339f, 0f);
		GL.Vertex3(0.176271f, -0.157339f, 0f);
		GL.Vertex3(0.00945f, -0.285444f, 0f);
		GL.Vertex3(0.00945f, -0.285444f, 0f);
		GL.Vertex3(-0.183185f, -0.342835f, 0f);
		GL.Vertex3(-0.183185f, -0.342835f, 0f);
		GL.Vertex3(-0.265467f, -0.139957f, 0f);
		GL.Vertex3(-0.265467f, -0.139957f, 0f);
		GL.Vertex3(-0.356933f, -0.048492f, 0f);
		// This end piece and the closing one from (0.508526, 0.820846) have equal length: offsets
		// 0.444981 and 0.441102 with x and y swapped, about 0.627 each.
		GL.Vertex3(-0.356933f, -0.048492f, 0f);
		GL.Vertex3(-0.801914f, -0.489594f, 0f);
		GL.Vertex3(-0.801914f, -0.489594f, 0f);
		GL.Vertex3(-0.710448f, -0.58106f, 0f);
		GL.Vertex3(-0.710448f, -0.58106f, 0f);
		GL.Vertex3(-0.519357f, -0.6724f, 0f);
		GL.Vertex3(-0.519357f, -0.6724f, 0f);
		GL.Vertex3(-0.204948f, -0.702741f, 0f);
		GL.Vertex3(-0.204948f, -0.702741f, 0f);
		GL.Vertex3(0.099606f, -0.582158f, 0f);
		GL.Vertex3(0.099606f, -0.582158f, 0f);
		GL.Vertex3(0.376682f, -0.35775f, 0f);
		GL.Vertex3(0.376682f, -0.35775f, 0f);
		GL.Vertex3(0.60109f, -0.080674f, 0f);
		GL.Vertex3(0.60109f, -0.080674f, 0f);
		GL.Vertex3(0.721674f, 0.22388f, 0f);
		GL.Vertex3(0.721674f, 0.22388f, 0f);
		GL.Vertex3(0.691332f, 0.538289f, 0f);
		GL.Vertex3(0.691332f, 0.538289f, 0f);
		GL.Vertex3(0.599992f, 0.72938f, 0f);
		GL.Vertex3(0.599992f, 0.72938f, 0f);
		GL.Vertex3(0.508526f, 0.820846f, 0f);
		GL.Vertex3(0.508526f, 0.820846f, 0f);
		GL.Vertex3(0.067424f, 0.375865f, 0f);
		GL.End();
	}
}
