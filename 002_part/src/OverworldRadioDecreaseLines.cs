/*
 * Draws the decrease button as one white horizontal line from x = 10 to x = -10, a minus sign, and
 * reports those two ends as its bounds.
 */
using UnityEngine;

public class OverworldRadioDecreaseLines : GUILine { 
	public override Vector3 GetMinPoint() {
		return new Vector3(10, 0, 0);
	}
	
	public override Vector3 GetMaxPoint() {
		return new Vector3(-10, 0, 0);
	}
	
	public override void OnDrawLines() {
		GL.Begin(GL.LINES);
			GL.Color(new Color(1f, 1f, 1f, 1f));
			
			GL.Vertex3(10, 0, 0);
			GL.Vertex3(-10, 0, 0);
        GL.End();
	}
}
