using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An Actor's action menu: a Modal panel holding one line-art icon per action, side by side in one
/// row, iconSpacing apart (in the Modal's square units), with the label text. A click on the panel
/// reaches this object through the Modal's GUITrigger as OnCursorUpAsButton; the icon nearest the
/// cursor is the one chosen, and its owner is told with OnModalAction(action).
/// </summary>
public class ActionModal : Modal
{
	/// <summary>
	/// Width of one icon's cell; the panel is as wide as its cells.
	/// </summary>
	public float iconSpacing = 0.1f;

	[HideInInspector]
	public string text = string.Empty;

	/// <summary>
	/// The icon objects, in the order the actions were added; each is named after its action.
	/// </summary>
	[HideInInspector]
	public List<GameObject> icons = new List<GameObject>();

	protected List<string> actions = new List<string>();
	protected List<GameObject> owners = new List<GameObject>();

	protected TextMesh label;

	public override void Awake()
	{
		base.Awake();
		label = GetComponentInChildren<TextMesh>();
	}

	public override void Update()
	{
		boxSize.x = Mathf.Max(1, icons.Count) * iconSpacing;

		base.Update();

		// The panel, its trigger and the icons are laid out every frame as well as before drawing,
		// so the trigger has the panel's size even when nothing draws it.
		OnWillRenderObject();

		if (label != null)
		{
			string shown = isVisible ? text : string.Empty;

			if (label.text != shown)
			{
				label.text = shown;
			}
		}
	}

	public override void UpdateDisplay()
	{
		base.UpdateDisplay();
		LayoutIcons();
	}

	public void ClearActions()
	{
		foreach (GameObject icon in icons)
		{
			if (icon != null)
			{
				Destroy(icon);
			}
		}

		icons.Clear();
		actions.Clear();
		owners.Clear();
	}

	/// <summary>
	/// The icon is the line art named after the action (IconTalkLines for "Talk"); owner is told
	/// when it is chosen.
	/// </summary>
	public void AddAction(string action, GameObject owner)
	{
		AddAction(action, null, owner);
	}

	/// <summary>
	/// icon is the prefab of the action's line art, copied under the panel; without one the line
	/// art named after the action is used. Without an owner the object the panel belongs to is told.
	/// </summary>
	public void AddAction(string action, GameObject icon, GameObject owner)
	{
		GameObject o;

		if (icon != null)
		{
			o = (GameObject)Instantiate(icon);
		}
		else
		{
			o = new GameObject();
			o.AddComponent<MeshRenderer>();

			if (box != null)
			{
				o.renderer.material = box.renderer.material;
			}

			System.Type lines = System.Type.GetType("Icon" + action + "Lines");

			if (lines != null && lines.IsSubclassOf(typeof(Primitive)))
			{
				o.AddComponent(lines.Name);
			}
		}

		o.name = action;
		o.layer = gameObject.layer;
		o.transform.parent = transform;
		o.transform.localPosition = Vector3.zero;

		// Culled like the rest of the panel (Actor sets the mask on the panel's primitives).
		if (box != null)
		{
			foreach (Primitive p in o.GetComponentsInChildren<Primitive>())
			{
				p.mask = box.mask;
			}
		}

		GUILine line = o.GetComponent<GUILine>();

		if (line != null)
		{
			// Same units as the panel: viewport height units, x corrected for the aspect.
			line.screenSpace = false;
			line.correctAspectRatio = true;
		}

		icons.Add(o);
		actions.Add(action);
		owners.Add(owner);

		LayoutIcons();
	}

	public void RemoveAction(string action)
	{
		int i = actions.IndexOf(action);

		if (i < 0)
		{
			return;
		}

		if (icons[i] != null)
		{
			Destroy(icons[i]);
		}

		icons.RemoveAt(i);
		actions.RemoveAt(i);
		owners.RemoveAt(i);
	}

	/// <summary>
	/// Centres the row of icons on the panel and fades them with it.
	/// </summary>
	protected void LayoutIcons()
	{
		Vector2 center = screenOffset + alignmentOffset;

		for (int i = 0; i < icons.Count; i++)
		{
			GameObject icon = icons[i];

			if (icon == null)
			{
				continue;
			}

			icon.transform.localPosition = Vector3.zero;

			GUILine line = icon.GetComponent<GUILine>();

			if (line != null)
			{
				line.screenOffset = center + new Vector2((i - (icons.Count - 1) * 0.5f) * iconSpacing, 0);
			}

			if (icon.renderer != null)
			{
				icon.renderer.enabled = isVisible;

				if (icon.renderer.material != null)
				{
					icon.renderer.material.SetFloat("_Alpha", alpha);
				}
			}
		}
	}

	/// <summary>
	/// Sent on by the panel's GUITrigger when the player presses and releases on the panel.
	/// </summary>
	public void OnCursorUpAsButton()
	{
		if (!visible || icons.Count == 0 || Cursor.main == null)
		{
			return;
		}

		float aspect = (float)Camera.main.pixelHeight / (float)Camera.main.pixelWidth;
		Vector3 point = Cursor.main.screenPosition;
		Vector3 anchor = Camera.main.WorldToViewportPoint(transform.position);
		Vector2 center = screenOffset + alignmentOffset;

		int chosen = -1;
		float best = Mathf.Infinity;

		for (int i = 0; i < icons.Count; i++)
		{
			Vector2 offset = center + new Vector2((i - (icons.Count - 1) * 0.5f) * iconSpacing, 0);

			// Measured in square units, so a cell is as wide on screen as it is tall.
			float dx = (point.x - anchor.x) / aspect - offset.x;
			float dy = point.y - anchor.y - offset.y;
			float d = dx * dx + dy * dy;

			if (d < best)
			{
				best = d;
				chosen = i;
			}
		}

		if (chosen < 0)
		{
			return;
		}

		GameObject owner = owners[chosen];

		if (owner == null && transform.parent != null)
		{
			owner = transform.parent.gameObject;
		}

		if (owner == null)
		{
			return;
		}

		if (AudioManager.main)
		{
			AudioManager.main.PlayClickSound();
		}

		owner.SendMessage("OnModalAction", actions[chosen], SendMessageOptions.DontRequireReceiver);
	}
}
