/*
 * When a MIDI controller is present, active control 0 moves the camera z from 30 to 10, control 1
 * sets ghosting and control 2 sets the noise level.
 */
using UnityEngine;

public class XanaduTesting : MonoBehaviour {
  public void Update () {
    if (MidiControl.main != null) {
      if (MidiControl.main.cc[0].active) {
        Camera.main.transform.localPosition = new Vector3(0, 0, Mathf.Lerp(30, 10, MidiControl.main.cc[0].value));
      }
      if (MidiControl.main.cc[1].active) {
        XanaduDisplay.main.ghosting = MidiControl.main.cc[1].value;
      }
      if (MidiControl.main.cc[2].active) {
        XanaduNoise.main.noiseLevel = MidiControl.main.cc[2].value;
      }
    }
  }
}
