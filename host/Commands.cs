// The host's typed commands: click TEXT, key NAME, wait SECONDS, console COMMAND. A click goes to the IMGUI
// button showing TEXT, or the mouse axes that the game's own Cursor reads aim it at the clickable text or
// object showing TEXT and the button is pressed there, so that the Cursor's own raycast finds it. A click on
// an actor's label (the text its action menu shows) clicks the ground beside the actor, so that the player
// walks there, and waits until its action menu shows. A click says what the cursor's ray met, or that nothing took it.
// `midi CONTROL VALUE` sends a control change through the stand-in MIDI device that the host lists.
using System;
using System.Linq;
using System.Reflection;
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
			case "midi": return Midi(rest);
			default: return "unknown command '" + verb + "'";
		}
	}

	/// <summary>The stand-in MIDI controller that the host lists as installed (Scenes.RegisterAll).</summary>
	public static readonly Midi.InputDevice midiDevice = new Midi.InputDevice("Host MIDI");

	/// <summary>`midi CONTROL VALUE`: a control change (value 0..127) sent through the listed device.</summary>
	static string Midi(string rest)
	{
		string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int control, value;
		if (args.Length != 2 || !int.TryParse(args[0], out control) || !int.TryParse(args[1], out value)) return "(usage: midi CONTROL VALUE)";
		midiDevice.Receive(control, value);
		EngineHost.RunFrames(1);
		return "(MIDI devices: " + string.Join(", ", global::Midi.InputDevice.InstalledDevices.Select(d => d.Name)) + "; control " + control + " = " + value + " sent through " + midiDevice.Name + ")";
	}

	public static string Click(string text)
	{
		// `click` alone: a click in the middle of the screen, for what waits for any click.
		if (text.Length == 0)
		{
			Press(new Vector3(0.5f, 0.5f, 0));
			return "(clicked the screen)";
		}
		if (GUI.lastButtons.Any(b => string.Equals(b.Trim(), text, StringComparison.OrdinalIgnoreCase)))
		{
			EngineHost.ClickButton(text);
			EngineHost.RunFrames(2);
			return "(clicked button " + text + ")";
		}
		if (RiftCursor.main && !RiftCursor.main.lockToCenter) return Gaze(text);
		Actor actor = Targets.FindActor(text);
		if (actor != null && !actor.modal.visible) return WalkTo(actor, text);
		var buttons = UnityEngine.Object.FindObjectsOfType(typeof(TextRendererButton)).Cast<TextRendererButton>()
			.Where(b => b.gameObject.activeInHierarchy && Targets.TextOf(b).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
		if (buttons.Count > 0 && !buttons.Any(Clickable)) return "('" + text + "' takes no click yet: wait)";
		Vector3? viewport = Targets.FindViewportPoint(text);
		if (viewport == null) return "(nothing shows '" + text + "')";
		if (!Cursor.main || !Cursor.main.enabled) return "(the cursor is hidden now)";
		bool anywhere = DialogDisplay.main && DialogDisplay.main.clickAnywhereAction != null;
		AimCursor(viewport.Value);
		EngineHost.RunFrames(2);
		// A text just shown is laid out in these frames: the cursor follows it to where it shows now.
		Vector3? now = Targets.FindViewportPoint(text);
		if (now != null && now.Value != viewport.Value)
		{
			AimCursor(now.Value);
			EngineHost.RunFrames(2);
		}
		string hit = PressButton(text);
		// The end button's click is the conversation's click anywhere.
		if (anywhere && DialogManager.DEFAULT_END_BUTTON_TEXT.IndexOf(text.Trim(), StringComparison.OrdinalIgnoreCase) >= 0) return "(clicked " + text + ")";
		if (hit == null && Targets.ScreenIcon(text) != null) return "(clicked " + text + ")";
		if (hit == null) return "(clicked " + text + (anywhere ? ": nothing there; the conversation took the click)" : ": nothing there took the click)");
		return "(clicked " + text + (hit == "" ? "" : ", but the click hit " + hit) + ")";
	}

	/// <summary>Whether the object is what shows TEXT (its name, text or action icon), as Targets finds it.</summary>
	static bool Shows(GameObject go, string text)
	{
		if (string.Equals(go.name, text, StringComparison.OrdinalIgnoreCase)) return true;
		var tr = go.GetComponent<TextRenderer>();
		var modal = go.GetComponent<ActionModal>();
		var gt = go.GetComponent<GUIText>();
		var tm = go.GetComponent<TextMesh>();
		return (tr && Targets.TextOf(tr).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
			|| (modal && modal.visible && (modal.text ?? "").Trim().Equals(text.Trim(), StringComparison.OrdinalIgnoreCase))
			|| (modal && modal.visible && modal.icons.Any(i => i && i.name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
			|| (gt && gt.text != null && gt.text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
			|| (tm && tm.text != null && tm.text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
	}

	/// <summary>The VR act's gaze cursor without a headset: the mouse axes turn its ray (RiftCursor.UpdateInputRay,
	/// within maxAngle of the sightline) onto the object named TEXT, then the button is pressed there.</summary>
	static string Gaze(string text)
	{
		var target = UnityEngine.Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
			.FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && string.Equals(c.name, text, StringComparison.OrdinalIgnoreCase));
		if (target == null) return "(nothing shows '" + text + "')";
		RiftCursor cursor = RiftCursor.main;
		Transform sight = RiftSightline.main.transform;
		Vector3 right = sight.right;
		right.y = 0;
		Vector3 up = Vector3.Cross(sight.forward, right.normalized);
		// The target's direction in the frame of the cursor's ray (LookRotation(ray, up)): yaw and pitch.
		Vector3 forward = cursor.inputRay.direction.normalized;
		Vector3 side = Vector3.Cross(up, forward).normalized;
		Vector3 to = (target.bounds.center - sight.position).normalized;
		double degrees = 180 / Math.PI;
		EngineHost.SetAxis("Mouse X", (float)(Math.Atan2(Vector3.Dot(to, side), Vector3.Dot(to, forward)) * degrees) / cursor.sensitivity.y);
		EngineHost.SetAxis("Mouse Y", (float)(Math.Asin(Vector3.Dot(to, Vector3.Cross(forward, side))) * degrees) / cursor.sensitivity.x);
		EngineHost.RunFrames(2);
		for (int i = 0; i < 4; i++)
		{
			EngineHost.PressMouseButton(0);
			EngineHost.RunFrames(1);
		}
		EngineHost.RunFrames(3);
		return "(looked at " + text + ")";
	}

	/// <summary>Clicks the walkable ground beside the actor and runs the game until its action menu shows
	/// (or the walk is over).</summary>
	static string WalkTo(Actor actor, string text)
	{
		if (!Cursor.main || !Cursor.main.enabled) return "(the cursor is hidden now)";
		if (Marker.main && !Marker.main.unlocked) return "(the player can't walk now)";
		Vector3? viewport = Targets.GroundBeside(actor);
		if (viewport == null) return "(no ground to walk on beside '" + text + "')";
		Press(viewport.Value);
		for (float t = 0; t < 15 && !actor.modal.visible; t += 0.1f) EngineHost.RunSeconds(0.1f);
		if (!actor.modal.visible) return "(walked toward " + text + "; it offers nothing now)";
		EngineHost.RunFrames(2);
		return "(walked to " + text + ")";
	}

	static void Press(Vector3 viewport)
	{
		AimCursor(viewport);
		EngineHost.RunFrames(2);
		PressButton();
	}

	static readonly FieldInfo pressedOn = typeof(Cursor).GetField("activeCollider", BindingFlags.NonPublic | BindingFlags.Instance);

	/// <summary>Holds the button; says what the cursor's own press went down on, as it was then: "" when it
	/// shows the text clicked, else its name (null: nothing).</summary>
	static string PressButton(string text = null)
	{
		string hit = null;
		// The button is held a few frames, as a player's click lasts longer than one frame.
		for (int i = 0; i < 4; i++)
		{
			EngineHost.PressMouseButton(0);
			EngineHost.RunFrames(1);
			var on = pressedOn.GetValue(Cursor.main) as Collider;
			if (hit != null || on == null || text == null) continue;
			hit = (on.transform.parent ? on.transform.parent.name + "/" : "") + on.name;
			for (Transform t = on.transform; t != null; t = t.parent)
				if (Shows(t.gameObject, text)) hit = "";
		}
		EngineHost.RunFrames(3);
		return hit;
	}

	/// <summary>The action icons that the shown action menus offer, named as `click` takes them (a player
	/// sees the icons).</summary>
	public static string VisibleActions()
	{
		return string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(ActionModal)).Cast<ActionModal>()
			.Where(m => m.visible).SelectMany(m => m.icons).Where(i => i).Select(i => i.name));
	}

	/// <summary>The clickable texts shown (a conversation's options and its end button, once they take a
	/// click), as `click` takes them.</summary>
	public static string VisibleOptions()
	{
		return string.Join(" | ", UnityEngine.Object.FindObjectsOfType(typeof(TextRendererButton)).Cast<TextRendererButton>()
			.Where(b => b.gameObject.activeInHierarchy && Clickable(b) && b.GetComponentsInChildren<Collider>().Any(c => c.enabled))
			.Select(b => Targets.TextOf(b).Trim().Replace("\n", " ")).Where(t => t.Length > 0));
	}

	/// <summary>An option takes a click once typed out; the end button, whenever a click anywhere ends the
	/// conversation.</summary>
	static bool Clickable(TextRendererButton button)
	{
		return button.clickAction != null || (DialogDisplay.main && DialogDisplay.main.clickAnywhereAction != null);
	}

	/// <summary>Moves the game's cursor to a viewport point through the mouse axes it reads, from where its
	/// point shows (in screen space too: it may have cast through the camera before a rig moved it); from its
	/// screen position where that point shows nowhere (a camera moved onto or past it, as in Xanadu).</summary>
	public static void AimCursor(Vector3 viewport)
	{
		Cursor cursor = Cursor.main;
		Camera cam = Camera.main;
		Vector3 from = cam.WorldToViewportPoint(cursor.transform.position);
		if (cursor.haunted || (cursor.screenSpace && from.z < cam.nearClipPlane)) from = cursor.screenPosition;
		float sensitivity = GameSettings.main.cursorSensitivity;
		float aspect = cam.pixelWidth / cam.pixelHeight;
		float dy = (viewport.y - from.y) / (sensitivity * aspect);
		EngineHost.SetAxis("Mouse X", (viewport.x - from.x) / sensitivity);
		EngineHost.SetAxis("Mouse Y", GameSettings.main.invertMouse ? -dy : dy);
	}
}
