/*
 * Sweeps the main camera's local x from -10 to 10 every 1/speed seconds, then jumps back. While
 * MidiControl's cc[0] is active, its value sets x instead.
 */
using UnityEngine;

public class BarTest : MonoBehaviour {
	public float speed;
	
	public void Update() {
		float t = Mathf.Repeat(Time.time*speed, 1.0f);
		
		Vector3 pos = Camera.main.transform.localPosition;
		pos.x = (t*2 - 1)*10;
		Camera.main.transform.localPosition = pos;
		
		if (MidiControl.main != null) {
			if (MidiControl.main.cc[0].active) {
				pos.x = (MidiControl.main.cc[0].value*2 - 1)*10;
				Camera.main.transform.localPosition = pos;
			}
		}
	}
}
