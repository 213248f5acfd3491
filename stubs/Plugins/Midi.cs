// Stand-in for the outside MIDI input library (namespace Midi) that MidiControlWin uses. There is no MIDI
// hardware here: a device is listed only when a caller adds one to InstalledDevices, and a caller hands it
// control-change messages with Receive, which reach the handlers only while the device is open and receiving.
using System.Collections.Generic;

namespace Midi
{
	// The controller number; the script reads it as a number only.
	public enum Control
	{
	}

	public class ControlChangeMessage
	{
		internal ControlChangeMessage(Control control, int value)
		{
			Control = control;
			Value = value;
		}

		public Control Control { get; private set; }
		public int Value { get; private set; }
	}

	public class InputDevice
	{
		public delegate void ControlChangeHandler(ControlChangeMessage msg);

		public static readonly List<InputDevice> InstalledDevices = new List<InputDevice>();

		bool isOpen;
		bool isReceiving;

		public InputDevice(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public event ControlChangeHandler ControlChange;

		public void Open() { isOpen = true; }
		public void Close() { isReceiving = false; isOpen = false; }
		public void StartReceiving(object clock) { if (isOpen) isReceiving = true; }
		public void StopReceiving() { isReceiving = false; }

		/// <summary>What the device would send: a control change with a value of 0..127.</summary>
		public void Receive(int control, int value)
		{
			if (isReceiving && ControlChange != null)
				ControlChange(new ControlChangeMessage((Control)control, value));
		}
	}
}
