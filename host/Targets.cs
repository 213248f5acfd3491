// Finds where on screen (viewport coordinates) the clickable text or object showing a text is, as a player
// would find it by looking: a TextRenderer's text, a GUIText or TextMesh, an action menu's icon, or a named
// object with a collider.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Targets
{
	static bool Shows(string shown, string text)
	{
		return shown != null && shown.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
	}

	/// <summary>The text of a layered TextRenderer: each layer holds the whole text, with spaces where
	/// another layer draws the glyph.</summary>
	public static string TextOf(TextRenderer renderer)
	{
		var texts = renderer.layers.Where(l => l.guiText != null).Select(l => l.guiText.text ?? "").ToList();
		if (texts.Count == 0) return "";
		var sb = new StringBuilder();
		for (int i = 0; i < texts.Max(t => t.Length); i++)
		{
			char c = ' ';
			foreach (var t in texts)
				if (i < t.Length && t[i] != ' ') { c = t[i]; break; }
			sb.Append(c);
		}
		return sb.ToString();
	}

	static Vector3? ColliderPoint(GameObject go)
	{
		var col = go.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled);
		if (col == null) return null;
		return Camera.main.WorldToViewportPoint(col.bounds.center);
	}

	/// <summary>The active actor whose label is the text, the nearest to the player first.</summary>
	public static Actor FindActor(string text)
	{
		var player = GameObject.FindWithTag("Player");
		return UnityEngine.Object.FindObjectsOfType(typeof(Actor)).Cast<Actor>()
			.Where(a => a.enabled && a.modal != null && string.Equals((a.GetLabelText() ?? "").Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase))
			.OrderBy(a => a.suppress ? 1 : 0)
			.ThenBy(a => player ? Vector3.Distance(a.transform.position, player.transform.position) : 0)
			.FirstOrDefault();
	}

	/// <summary>A point on walkable ground (a MarkerTrigger the cursor's ray reaches) a step from the actor
	/// toward the player, or at the actor.</summary>
	public static Vector3? GroundBeside(Actor actor)
	{
		if (!Camera.main || !Cursor.main) return null;
		var player = GameObject.FindWithTag("Player");
		Vector3 at = actor.transform.position;
		var points = new System.Collections.Generic.List<Vector3>();
		if (player)
		{
			Vector3 toward = player.transform.position - at;
			toward.y = 0;
			if (toward.magnitude > 0.01f) points.Add(at + toward.normalized * Mathf.Min(1f, toward.magnitude));
		}
		points.Add(at);
		foreach (Vector3 point in points)
		{
			Vector3 viewport = Camera.main.WorldToViewportPoint(point);
			if (viewport.z <= 0 || viewport.x < 0 || viewport.x > 1 || viewport.y < 0 || viewport.y > 1) continue;
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ViewportPointToRay(viewport), out hit, Mathf.Infinity, Cursor.main.mask)
				&& hit.collider.GetComponent<MarkerTrigger>() != null)
				return viewport;
		}
		return null;
	}

	public static Vector3? FindViewportPoint(string text)
	{
		if (!Camera.main) return null;
		foreach (TextRenderer tr in UnityEngine.Object.FindObjectsOfType(typeof(TextRenderer)))
			if (Shows(TextOf(tr), text))
			{
				var p = ColliderPoint(tr.gameObject);
				if (p != null) return p;
			}
		foreach (ActionModal modal in UnityEngine.Object.FindObjectsOfType(typeof(ActionModal)))
		{
			if (!modal.visible) continue;
			int index = modal.icons.FindIndex(i => i && Shows(i.name, text));
			if (index < 0) continue;
			// Where ActionModal lays the icon out (and looks for a click on it): in a row on the panel, in
			// square units whose x is scaled by the screen's aspect.
			float aspect = (float)Camera.main.pixelHeight / Camera.main.pixelWidth;
			Vector2 offset = modal.screenOffset + modal.alignmentOffset + new Vector2((index - (modal.icons.Count - 1) * 0.5f) * modal.iconSpacing, 0);
			return Camera.main.WorldToViewportPoint(modal.transform.position) + new Vector3(offset.x * aspect, offset.y, 0);
		}
		foreach (GUIText gt in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
			if (Shows(gt.text, text))
			{
				var p = ColliderPoint(gt.gameObject);
				if (p != null) return p;
				Rect r = gt.GetScreenRect();
				return new Vector3((r.x + r.width / 2) / Screen.width, (r.y + r.height / 2) / Screen.height, 1);
			}
		foreach (TextMesh tm in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (Shows(tm.text, text))
				return ColliderPoint(tm.gameObject) ?? Camera.main.WorldToViewportPoint(tm.transform.position);
		foreach (var go in EngineHost.Objects())
			if (go.activeInHierarchy && string.Equals(go.name, text, StringComparison.OrdinalIgnoreCase))
			{
				var p = ColliderPoint(go);
				if (p != null) return p;
			}
		// A screen-space icon without a collider (its position is a viewport point, its click box its own
		// triggerExtents), e.g. the flight map's notes icon.
		var icon = ScreenIcon(text);
		if (icon != null) return icon.transform.position;
		return null;
	}

	/// <summary>The screen-space icon named TEXT that reads the mouse itself, with no collider to hit.</summary>
	public static GameObject ScreenIcon(string text)
	{
		return EngineHost.Objects().FirstOrDefault(go => go.activeInHierarchy && string.Equals(go.name, text, StringComparison.OrdinalIgnoreCase)
			&& go.GetComponents<MonoBehaviour>().Any(b => b.enabled && b.GetType().GetField("triggerExtents") != null));
	}
}
