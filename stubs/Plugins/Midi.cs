// Stand-in for the outside MIDI input library (namespace Midi) that MidiControlWin uses. There is no MIDI
// hardware here: a device is listed only when a caller adds one to InstalledDevices, and a caller hands it
// control-change messages with Receive, which reach the handlers only while the device is open and receiving.
using System.Collections.Generic;

namespace Midi
{
	public enum Control
	{
		ModulationWheel = 1,
		DataEntryMSB = 6,
		Volume = 7,
		Pan = 10,
		SustainPedal = 64
	}

	public class ControlChangeMessage
	{
		public ControlChangeMessage(InputDevice device, Control control, int value)
		{
			Device = device;
			Control = control;
			Value = value;
		}

		public InputDevice Device { get; private set; }
		public Control Control { get; private set; }
		public int Value { get; private set; }
	}

	public class InputDevice
	{
		public delegate void ControlChangeHandler(ControlChangeMessage msg);

		public static readonly List<InputDevice> InstalledDevices = new List<InputDevice>();

		public InputDevice(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public bool IsOpen { get; private set; }
		public bool IsReceiving { get; private set; }

		public event ControlChangeHandler ControlChange;

		public void Open() { IsOpen = true; }
		public void Close() { IsReceiving = false; IsOpen = false; }
		public void StartReceiving(object clock) { if (IsOpen) IsReceiving = true; }
		public void StopReceiving() { IsReceiving = false; }

		/// <summary>What the device would send: a control change with a value of 0..127.</summary>
		public void Receive(int control, int value)
		{
			if (IsReceiving && ControlChange != null)
				ControlChange(new ControlChangeMessage(this, (Control)control, value));
		}
	}
}
