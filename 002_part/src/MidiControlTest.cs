/*
 * Scales obj uniformly from 1 to 5, following the first MIDI controller.
 */
using UnityEngine;

public class MidiControlTest : MonoBehaviour
{
	public Transform obj;

	public void Update() 
	{
		this.obj.localScale = Vector3.one * Mathf.Lerp(1, 5, MidiControl.main.cc[0].value);
	}
}
