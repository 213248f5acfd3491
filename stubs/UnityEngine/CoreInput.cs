// Part of the headless stand-in for the Unity engine: Input (set by the host for the frames it runs) and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		B = 98, C = 99, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, M = 109, N = 110, O = 111,
		Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Z = 122,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, End = 279
	}

	public static class Input
	{
		internal static HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
		internal static HashSet<int> queuedButtons = new HashSet<int>();
		internal static Dictionary<string, float> queuedAxes = new Dictionary<string, float>();
		internal static Vector3 mousePositionValue;
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> up = new HashSet<KeyCode>();
		static HashSet<int> buttonsDown = new HashSet<int>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		// What the host queued becomes this frame's input; a pressed key is down for this one frame.
		internal static void BeginFrame()
		{
			down = new HashSet<KeyCode>(queuedKeys);
			queuedKeys.Clear();
			buttonsDown = new HashSet<int>(queuedButtons);
			queuedButtons.Clear();
			axes = new Dictionary<string, float>(queuedAxes);
			queuedAxes.Clear();
		}

		internal static void EndFrame()
		{
			up = new HashSet<KeyCode>(down);
			down.Clear();
			buttonsDown.Clear();
			axes.Clear();
		}

		internal static void Reset()
		{
			queuedKeys.Clear(); queuedButtons.Clear(); queuedAxes.Clear();
			down.Clear(); up.Clear(); buttonsDown.Clear(); axes.Clear();
			mousePositionValue = Vector3.zero;
		}

		public static Vector3 mousePosition { get { return mousePositionValue; } }
		/// <summary>
		/// A queued key is held for just one frame, so GetKey and GetKeyDown give the same answer;
		/// in Unity GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return buttonsDown.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		/// <summary>
		/// Reads only values the host queued under this name, not Unity's input-manager buttons.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return axes.TryGetValue(buttonName, out var v) && v != 0; }

		// A queued axis, or, as Unity's default input does, Horizontal and Vertical from the arrow keys.
		public static float GetAxis(string axisName)
		{
			if (axes.TryGetValue(axisName, out var v)) return v;
			// No sensitivity or gravity smoothing: the value jumps straight to -1, 0 or 1, where
			// Unity's keyboard axes ramp.
			if (axisName == "Horizontal") return (down.Contains(KeyCode.RightArrow) ? 1f : 0f) - (down.Contains(KeyCode.LeftArrow) ? 1f : 0f);
			if (axisName == "Vertical") return (down.Contains(KeyCode.UpArrow) ? 1f : 0f) - (down.Contains(KeyCode.DownArrow) ? 1f : 0f);
			return 0f;
		}
	}

	public static class Screen
	{
		static Resolution current = new Resolution { width = 1280, height = 720 };

		public static int width { get { return current.width; } }
		public static int height { get { return current.height; } }
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static Resolution currentResolution { get { return current; } }

		public static Resolution[] resolutions
		{
			// A fixed list of three sizes, not the display's modes as in Unity.
			get
			{
				return new[] {
					new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 720 },
					new Resolution { width = 1920, height = 1080 } };
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			current = new Resolution { width = width, height = height };
			fullScreen = fullscreen;
		}
	}
}
