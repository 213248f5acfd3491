// The host's typed commands: click TEXT, key NAME, wait SECONDS, console COMMAND. A click goes to the IMGUI
// button showing TEXT, or the mouse axes that the game's own Cursor reads aim it at the clickable text or
// object showing TEXT and the button is pressed there, so that the Cursor's own raycast finds it.
using System;
using System.Linq;
using UnityEngine;

public static class Commands
{
	public static string Run(string line)
	{
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (verb)
		{
			case "click": return Click(rest);
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				EngineHost.RunFrames(2);
				return "(key " + rest + ")";
			case "wait":
				EngineHost.RunSeconds(float.Parse(rest));
				return "(" + EngineHost.loadedLevel + ", t=" + Time.time.ToString("0.00") + ")";
			case "console":
				var console = UnityEngine.Object.FindObjectsOfType(typeof(DeveloperConsole)).FirstOrDefault() as DeveloperConsole;
				if (console == null) return "(no developer console in this scene)";
				string result = console.Execute(rest);
				EngineHost.RunFrames(1);
				return result;
			default: return "unknown command '" + verb + "'";
		}
	}

	public static string Click(string text)
	{
		if (GUI.lastButtons.Any(b => string.Equals(b.Trim(), text, StringComparison.OrdinalIgnoreCase)))
		{
			EngineHost.ClickButton(text);
			EngineHost.RunFrames(2);
			return "(clicked button " + text + ")";
		}
		Vector3? viewport = Targets.FindViewportPoint(text);
		if (viewport == null) return "(nothing shows '" + text + "')";
		if (!Cursor.main || !Cursor.main.enabled) return "(the cursor is hidden now)";
		AimCursor(viewport.Value);
		EngineHost.RunFrames(2);
		// The button is held a few frames, as a player's click lasts longer than one frame.
		for (int i = 0; i < 4; i++)
		{
			EngineHost.PressMouseButton(0);
			EngineHost.RunFrames(1);
		}
		EngineHost.RunFrames(3);
		return "(clicked " + text + ")";
	}

	/// <summary>The action icons that the shown action menus offer, named as `click` takes them (a player
	/// sees the icons).</summary>
	public static string VisibleActions()
	{
		return string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(ActionModal)).Cast<ActionModal>()
			.Where(m => m.visible).SelectMany(m => m.icons).Where(i => i).Select(i => i.name));
	}

	/// <summary>Moves the game's cursor to a viewport point through the mouse axes it reads.</summary>
	public static void AimCursor(Vector3 viewport)
	{
		Cursor cursor = Cursor.main;
		Camera cam = Camera.main;
		Vector3 from = cursor.screenSpace || cursor.haunted ? cursor.screenPosition : cam.WorldToViewportPoint(cursor.transform.position);
		float sensitivity = GameSettings.main.cursorSensitivity;
		float aspect = cam.pixelWidth / cam.pixelHeight;
		float dy = (viewport.y - from.y) / (sensitivity * aspect);
		EngineHost.SetAxis("Mouse X", (viewport.x - from.x) / sensitivity);
		EngineHost.SetAxis("Mouse Y", GameSettings.main.invertMouse ? -dy : dy);
	}
}
