/*
 * Draws a 16-sided circle of radius 0.336 with eight short rays around it, as separate white
 * segments in Unity's GL line mode; the reported corners at ±0.96 reach the ray tips.
 */
using UnityEngine;

public class IconLampLines : GUILine
{
	public override Vector3 GetMinPoint()
	{
		return new Vector3(0.96f, -0.96f, 0f);
	}

	public override Vector3 GetMaxPoint()
	{
		return new Vector3(-0.96f, 0.96f, 0f);
	}

	public override void OnDrawLines()
	{
		// GL.LINES joins vertices in pairs, so each segment needs two Vertex3 calls and a shared
		// corner is sent twice.
		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 1f, 1f));
		// Circle points step by 22.5°, e.g. 0.336 × cos 22.5° ≈ 0.310424 and 0.336 × sin 22.5° ≈
		// 0.128581; the segments close back at (0, 0.336).
		GL.Vertex3(0f, 0.336f, 0f);
		GL.Vertex3(-0.128581f, 0.310424f, 0f);
		GL.Vertex3(-0.128581f, 0.310424f, 0f);
		GL.Vertex3(-0.237588f, 0.237588f, 0f);
		GL.Vertex3(-0.237588f, 0.237588f, 0f);
		GL.Vertex3(-0.310423f, 0.128582f, 0f);
		GL.Vertex3(-0.310423f, 0.128582f, 0f);
		GL.Vertex3(-0.336f, 0f, 0f);
		GL.Vertex3(-0.336f, 0f, 0f);
		GL.Vertex3(-0.310424f, -0.128582f, 0f);
		GL.Vertex3(-0.310424f, -0.128582f, 0f);
		GL.Vertex3(-0.237588f, -0.237588f, 0f);
		GL.Vertex3(-0.237588f, -0.237588f, 0f);
		GL.Vertex3(-0.128582f, -0.310423f, 0f);
		GL.Vertex3(-0.128582f, -0.310423f, 0f);
		GL.Vertex3(0f, -0.336f, 0f);
		GL.Vertex3(0f, -0.336f, 0f);
		GL.Vertex3(0.128582f, -0.310423f, 0f);
		GL.Vertex3(0.128582f, -0.310423f, 0f);
		GL.Vertex3(0.237588f, -0.237588f, 0f);
		GL.Vertex3(0.237588f, -0.237588f, 0f);
		GL.Vertex3(0.310423f, -0.128582f, 0f);
		GL.Vertex3(0.310423f, -0.128582f, 0f);
		GL.Vertex3(0.336f, 0f, 0f);
		GL.Vertex3(0.336f, 0f, 0f);
		GL.Vertex3(0.310423f, 0.128582f, 0f);
		GL.Vertex3(0.310423f, 0.128582f, 0f);
		GL.Vertex3(0.237588f, 0.237588f, 0f);
		GL.Vertex3(0.237588f, 0.237588f, 0f);
		GL.Vertex3(0.128582f, 0.310424f, 0f);
		GL.Vertex3(0.128582f, 0.310424f, 0f);
		GL.Vertex3(0f, 0.336f, 0f);
		// Eight rays run from radius 0.64 to 0.96, leaving a gap outside the circle; the diagonal
		// ones use 0.64 × cos 45° ≈ 0.452548.
		GL.Vertex3(0f, 0.64f, 0f);
		GL.Vertex3(0f, 0.96f, 0f);
		GL.Vertex3(-0.64f, 0f, 0f);
		GL.Vertex3(-0.96f, 0f, 0f);
		GL.Vertex3(0f, -0.64f, 0f);
		GL.Vertex3(0f, -0.96f, 0f);
		GL.Vertex3(0.64f, 0f, 0f);
		GL.Vertex3(0.96f, 0f, 0f);
		GL.Vertex3(-0.452548f, 0.452548f, 0f);
		GL.Vertex3(-0.678823f, 0.678823f, 0f);
		GL.Vertex3(-0.452548f, -0.452548f, 0f);
		GL.Vertex3(-0.678823f, -0.678822f, 0f);
		GL.Vertex3(0.452548f, -0.452548f, 0f);
		GL.Vertex3(0.678822f, -0.678823f, 0f);
		GL.Vertex3(0.452549f, 0.452548f, 0f);
		GL.Vertex3(0.678823f, 0.678822f, 0f);
		GL.End();
	}
}
