/*
 * Draws the seek-increase button as a white right-pointing chevron: strokes from (0, 10) and (0,
 * -10) meet at (10, 0).
 */
using UnityEngine;

public class OverworldRadioSeekIncreaseLines : GUILine { 
	public override Vector3 GetMinPoint() {
		return new Vector3(10, -10, 0);
	}
	
	public override Vector3 GetMaxPoint() {
		return new Vector3(0, 10, 0);
	}
	
	public override void OnDrawLines() {
		GL.Begin(GL.LINES);
			GL.Color(new Color(1f, 1f, 1f, 1f));
			
			GL.Vertex3(0, 10, 0);
			GL.Vertex3(10, 0, 0);
			
			GL.Vertex3(10, 0, 0);
			GL.Vertex3(0, -10, 0);
        GL.End();
	}
}
