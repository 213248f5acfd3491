/*
 * Each frame, copies every active MIDI control's smoothed value into a global shader float named
 * _Midi followed by its control index.
 */
using UnityEngine;

public class MidiControlShaderGlobals : MonoBehaviour {

	public static MidiControlShaderGlobals main;

	public void Awake () {
		if(!main) main = this;
	}

	// set shader globals
	public void Update () {
		if(MidiControl.main != null) {
			foreach(var cv in MidiControl.main.ccActive) {
				Shader.SetGlobalFloat("_Midi" + cv.cc, cv.value);
			}
		}
	}
}
