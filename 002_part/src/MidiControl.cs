using UnityEngine;
using System.Collections.Generic;

/// Per-CC control data
public class MidiControlValue {
	public int cc;
	public float value;

	public float target;
	/// <summary>
	/// Carried between frames by SmoothDamp; resetting it mid-ramp causes a jump.
	/// </summary>
	public float velocity; // required for smoothdamp
	public bool active;
}

/// Top-level class for receiving MIDI CV
public class MidiControl : MonoBehaviour {

	// singleton
	public static MidiControl main;

	// settings
	public string portName; // set in inspector
	public int maxControls; // set in inspector
	/// <summary>
	/// Raw CC values are divided by this, so 127 maps a value of 127 to 1.0.
	/// </summary>
	public int resolution; // full-scale raw value, assumes unsigned
	public float smoothing; // ramping duration to modulate to new values

	// storage
	[HideInInspector]
	public MidiControlValue[] cc;
	[HideInInspector]
	public List<MidiControlValue> ccActive;

	// initialize
	public void Awake () {
		if(!main) main = this;

		cc = new MidiControlValue[maxControls];
		ccActive = new List<MidiControlValue>();

		for(var i = 0; i < maxControls; i++) {
			var cv = cc[i] = new MidiControlValue();
			cv.cc = i;
			cv.value = cv.target = cv.velocity = 0.0f;
			cv.active = false;
		}

		// Adds the receiver after the array exists, since it indexes cc on incoming messages.
		gameObject.AddComponent("MidiControlWin");
	}

	// smooth active ccs
	public void Update () {
		// Only controls that have received a message are smoothed.
		foreach(var cv in ccActive) {
			cv.value = Mathf.SmoothDamp(cv.value, cv.target, ref cv.velocity, smoothing);
		}
	}
}
