// Part of the headless stand-in for the Unity engine (UnityEngine.dll): the immediate-mode GUI,
// GUIText and TextMesh. Nothing is rendered: this is "the screen" of the headless run. What IMGUI
// draws in a frame (labels as plain lines, buttons as [text]) is printed to standard output,
// after a line "--- screen ---", whenever it differs from the previous frame's; GUIText and
// TextMesh print "text: ..." / "text3d: ..." when their text changes to a non-empty value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		LowerLeft, LowerCenter, LowerRight
	}

	public enum TextAlignment
	{
		Left, Center, Right
	}

	public static class GUI
	{
		private static Color tint = new Color(1f, 1f, 1f, 1f);
		private static List<string> drawn = new List<string>();
		private static List<string> drawnButtons = new List<string>();
		private static List<string> previous = new List<string>();

		// The text of an IMGUI button to press, set by EngineHost.ClickButton. The first GUILayout.Button
		// drawn with this text (trimmed, case-insensitive) returns true and clears it; an unused click
		// is dropped at the end of the frame.
		internal static string pendingClick;

		// Host handle: the texts of the buttons drawn in the previous full frame.
		public static List<string> lastButtons = new List<string>();

		public static Color color
		{
			get { return tint; }
			set { tint = value; }
		}

		public static void DrawTexture(Rect position, Texture image) { }

		// For the engine's Reset: forget what the screen showed.
		internal static void Reset()
		{
			drawn = new List<string>();
			drawnButtons = new List<string>();
			previous = new List<string>();
			lastButtons = new List<string>();
			pendingClick = null;
			tint = new Color(1f, 1f, 1f, 1f);
			TextOutput.Reset();
		}

		internal static void BeginFrame()
		{
			drawn = new List<string>();
			drawnButtons = new List<string>();
		}

		internal static void EndFrame()
		{
			bool same = drawn.Count == previous.Count;
			for (int i = 0; same && i < drawn.Count; i++) same = drawn[i] == previous[i];
			if (!same)
			{
				Console.Out.WriteLine("--- screen ---");
				foreach (var line in drawn) Console.Out.WriteLine(line);
				Console.Out.Flush();
			}
			TextOutput.PrintSettled();
			previous = drawn;
			lastButtons = drawnButtons;
			drawn = new List<string>();
			drawnButtons = new List<string>();
			pendingClick = null;
		}

		internal static void AddLabel(string text)
		{
			drawn.Add(text ?? "");
		}

		internal static bool AddButton(string text)
		{
			text = text ?? "";
			drawn.Add("[" + text + "]");
			drawnButtons.Add(text);
			if (pendingClick != null &&
				string.Equals(pendingClick.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase))
			{
				pendingClick = null;
				return true;
			}
			return false;
		}
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.AddButton(text);
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUI.AddLabel(text);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.AddLabel(text);
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}
	}

	public sealed class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = new Color(0f, 0f, 0f, 1f);
	}

	public sealed class GUIStyle
	{
		public TextAnchor alignment;
		public Font font;
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState normal = new GUIStyleState();
		public bool wordWrap;
	}

	public class GUIText : Behaviour
	{
		private string textValue = "";
		private Material ownMaterial;

		public TextAlignment alignment;
		public TextAnchor anchor;
		public float lineSpacing = 1f;
		public Vector2 pixelOffset;

		public string text
		{
			get { return textValue; }
			set
			{
				string v = value ?? "";
				if (v != textValue) TextOutput.Changed(this, "text: ");
				textValue = v;
			}
		}

		// This GUIText's own material (white until changed).
		public Material material
		{
			get
			{
				if (ownMaterial == null)
				{
					ownMaterial = new Material();
					ownMaterial.color = new Color(1f, 1f, 1f, 1f);
				}
				return ownMaterial;
			}
			set { ownMaterial = value; }
		}

		// An approximation, as no font is rasterised: 8 px per character of the longest line,
		// 16 px per line, placed at the viewport position plus pixelOffset by the anchor.
		public Rect GetScreenRect()
		{
			string[] lines = textValue.Length > 0 ? textValue.Split('\n') : new string[0];
			int longest = 0;
			foreach (var l in lines) if (l.Length > longest) longest = l.Length;
			float w = longest * 8f;
			float h = lines.Length * 16f;
			Vector3 p = transform.position;
			float x = p.x * Screen.width + pixelOffset.x;
			float y = p.y * Screen.height + pixelOffset.y;
			int a = (int)anchor;
			int column = a % 3, row = a / 3;
			x -= column * 0.5f * w;
			if (row == 0) y -= h;
			else if (row == 1) y -= h * 0.5f;
			return new Rect(x, y, w, h);
		}

		internal override void AfterClone()
		{
			if (ownMaterial != null) ownMaterial = new Material(ownMaterial);
		}
	}

	// A GUIText's or TextMesh's text is printed once it has settled (unchanged for a whole frame), so a
	// text typed out letter by letter prints once, whole.
	internal static class TextOutput
	{
		static Dictionary<Component, (string prefix, int frame)> changed = new Dictionary<Component, (string, int)>();
		static Dictionary<Component, string> printed = new Dictionary<Component, string>();
		static Dictionary<Component, string> seen = new Dictionary<Component, string>();

		internal static void Changed(Component c, string prefix)
		{
			changed[c] = (prefix, Time.frameCount);
		}

		internal static void PrintSettled()
		{
			foreach (var entry in new List<KeyValuePair<Component, (string prefix, int frame)>>(changed))
			{
				var c = entry.Key;
				string text = c is GUIText g ? g.text : ((TextMesh)c).text;
				// Settled: the same text at the end of two frames (a text set and put back within a
				// frame, as a measurement does, does not hold it back).
				string seenText;
				bool same = seen.TryGetValue(c, out seenText) && seenText == text;
				seen[c] = text;
				if (entry.Value.frame >= Time.frameCount && !same) continue;
				changed.Remove(entry.Key);
				seen.Remove(c);
				string last;
				printed.TryGetValue(c, out last);
				if (text.Trim().Length > 0 && text != last) Console.Out.WriteLine(entry.Value.prefix + text);
				printed[c] = text;
			}
		}

		internal static void Reset()
		{
			changed.Clear();
			printed.Clear();
			seen.Clear();
		}
	}

	public class TextMesh : Component
	{
		private string textValue = "";

		public string text
		{
			get { return textValue; }
			set
			{
				string v = value ?? "";
				if (v != textValue) TextOutput.Changed(this, "text3d: ");
				textValue = v;
			}
		}
	}
}
