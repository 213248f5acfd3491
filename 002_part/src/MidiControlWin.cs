using UnityEngine;

using Midi;

public class MidiControlWin : MonoBehaviour {

	// fields
	protected InputDevice input;

	// initialize
	public void Awake () {
		// try to connect
		foreach(var id in InputDevice.InstalledDevices) {
			// Requires MidiControl.main to be set first; with no matching name, nothing is opened.
			if(id.Name == MidiControl.main.portName) {
				input = id;
				break;
			}
		}

		// if connected, listen
		if(input != null) {
			input.Open();
			input.ControlChange += OnControlChange;
			input.StartReceiving(null);
		}
	}

	// cleanup
	public void OnDestroy () {
		if(input != null) {
			input.StopReceiving();
			input.Close();
		}
	}

	// set active control
	public void OnControlChange (Midi.ControlChangeMessage msg) {
		// ignore controls beyond the configured range
		var cc = (int)msg.Control;

		// Numbers at or above maxControls are dropped so the array index stays in range.
		if(cc < MidiControl.main.maxControls) {

			var cv = MidiControl.main.cc[cc];

			// active
			if(!cv.active) {
				MidiControl.main.ccActive.Add(cv);
				cv.active = true;
			}

			// update target
			cv.target = (float)msg.Value / (float)MidiControl.main.resolution;
		}
	}
}
