/*
 * Draws the increase button as a white plus sign, with a horizontal and a vertical stroke each 20
 * units long crossing at the origin.
 */
using UnityEngine;

public class OverworldRadioIncreaseLines : GUILine { 
	public override Vector3 GetMinPoint() {
		return new Vector3(10, -10, 0);
	}
	
	public override Vector3 GetMaxPoint() {
		return new Vector3(-10, 10, 0);
	}
	
	public override void OnDrawLines() {
		GL.Begin(GL.LINES);
			GL.Color(new Color(1f, 1f, 1f, 1f));
			
			GL.Vertex3(10, 0, 0);
			GL.Vertex3(-10, 0, 0);
			
			GL.Vertex3(0, 10, 0);
			GL.Vertex3(0, -10, 0);
        GL.End();
	}
}
