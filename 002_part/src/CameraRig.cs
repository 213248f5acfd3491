using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's camera: a stack of named CameraControls mixed into the main camera every LateUpdate.
/// Starting from where the camera stood while no control had weight, each control with a weight
/// above 0 pulls the camera's position, rotation and field of view toward its own by its weight, in
/// stack order, so a control at weight 1 hides everything under it. The stack starts in hierarchy
/// order (the rig's own children first, then the other CameraControls of the scene); a control
/// that Blend raises from 0, or that Activate snaps on, goes to the top. Setting a control's
/// weight directly keeps its place.
/// </summary>
public class CameraRig : MonoBehaviour
{
	public static CameraRig main;

	/// <summary>
	/// Seconds that a Blend without a time takes across the whole weight range; a blend from 0.5 to
	/// 1 takes half of it.
	/// </summary>
	public float blendTime = 1.0f;

	[HideInInspector]
	public Dictionary<string, CameraControl> controls = new Dictionary<string, CameraControl>();

	protected class Blending
	{
		public float from;
		public float to;
		public float start;
		public float duration;
	}

	protected List<CameraControl> stack = new List<CameraControl>();
	protected Dictionary<CameraControl, Blending> blends = new Dictionary<CameraControl, Blending>();

	protected bool haveRest = false;
	protected bool mixed = false;
	protected Vector3 restPosition;
	protected Quaternion restRotation;
	protected float restFieldOfView;

	public void Awake()
	{
		if (!main)
		{
			main = this;
		}

		Collect();
	}

	public void Start()
	{
		// Controls that woke after the rig are picked up here, before anything blends them.
		Collect();
	}

	/// <summary>
	/// Blends the named control toward weight and returns how long that takes: blendTime times the
	/// distance left to go, so a control already at that weight returns 0.
	/// </summary>
	public float Blend(string name, float weight)
	{
		CameraControl control = Find(name);

		if (control == null)
		{
			return 0.0f;
		}

		return Blend(name, weight, Mathf.Abs(Mathf.Clamp01(weight) - control.weight) * blendTime);
	}

	/// <summary>
	/// Eases the named control's weight from where it is to weight over duration seconds (at once
	/// for 0 or less) and returns duration. A newer blend of the same control replaces an older one.
	/// </summary>
	public float Blend(string name, float weight, float duration)
	{
		CameraControl control = Find(name);

		if (control == null)
		{
			Debug.Log("CameraRig: no camera control named " + name);
			return 0.0f;
		}

		weight = Mathf.Clamp01(weight);

		if (control.weight <= 0 && weight > 0)
		{
			Raise(control);
		}

		if (duration <= 0)
		{
			blends.Remove(control);
			control.weight = weight;
			return 0.0f;
		}

		Blending b = new Blending();
		b.from = control.weight;
		b.to = weight;
		b.start = Time.time;
		b.duration = duration;
		blends[control] = b;

		return duration;
	}

	/// <summary>
	/// Cuts straight to the named control: full weight at once, on top of the stack. The other
	/// controls keep their weights, so blending this one out later shows them again.
	/// </summary>
	public void Activate(string name)
	{
		CameraControl control = Find(name);

		if (control == null)
		{
			Debug.Log("CameraRig: no camera control named " + name);
			return;
		}

		blends.Remove(control);
		control.weight = 1.0f;
		Raise(control);
	}

	public void LateUpdate()
	{
		UpdateBlends();
		Apply();
	}

	protected void UpdateBlends()
	{
		List<CameraControl> done = new List<CameraControl>();

		foreach (KeyValuePair<CameraControl, Blending> pair in blends)
		{
			if (pair.Key == null)
			{
				done.Add(pair.Key);
				continue;
			}

			Blending b = pair.Value;
			float t = (Time.time - b.start) / b.duration;

			if (t >= 1)
			{
				pair.Key.weight = b.to;
				done.Add(pair.Key);
			}
			else
			{
				pair.Key.weight = Lerp.EaseInOut(b.from, b.to, t);
			}
		}

		foreach (CameraControl c in done)
		{
			blends.Remove(c);
		}
	}

	/// <summary>
	/// While no control has weight the camera is left alone and its pose is kept as the rest pose
	/// that the controls are mixed over.
	/// </summary>
	protected void Apply()
	{
		Camera cam = Camera.main;

		if (cam == null)
		{
			return;
		}

		Transform mover = cam.transform;

		bool any = false;

		foreach (CameraControl c in stack)
		{
			if (c != null && c.weight > 0)
			{
				any = true;
				break;
			}
		}

		// The frame the last control reaches 0, the camera goes back to the rest pose it was mixed over.
		if (!any && mixed)
		{
			mover.position = restPosition;
			mover.rotation = restRotation;
			cam.fieldOfView = restFieldOfView;
		}

		mixed = any;

		if (!any || !haveRest)
		{
			restPosition = mover.position;
			restRotation = mover.rotation;
			restFieldOfView = cam.fieldOfView;
			haveRest = true;
		}

		if (!any)
		{
			return;
		}

		Vector3 position = restPosition;
		Quaternion rotation = restRotation;
		float fieldOfView = restFieldOfView;

		foreach (CameraControl c in stack)
		{
			if (c == null || c.weight <= 0)
			{
				continue;
			}

			float w = Mathf.Clamp01(c.weight);
			position = Vector3.Lerp(position, c.transform.position, w);
			rotation = Quaternion.Slerp(rotation, c.transform.rotation, w);
			fieldOfView = Mathf.Lerp(fieldOfView, c.fieldOfView, w);
		}

		mover.position = position;
		mover.rotation = rotation;
		cam.fieldOfView = fieldOfView;
	}

	protected void Raise(CameraControl control)
	{
		stack.Remove(control);
		stack.Add(control);
	}

	protected CameraControl Find(string name)
	{
		CameraControl control;

		if (!controls.TryGetValue(name, out control) || control == null)
		{
			Collect();
			controls.TryGetValue(name, out control);
		}

		return control;
	}

	/// <summary>
	/// Keys each control by its GameObject name; the first of a name wins, the rig's own first.
	/// </summary>
	protected void Collect()
	{
		foreach (CameraControl c in GetComponentsInChildren<CameraControl>(true))
		{
			Add(c);
		}

		foreach (CameraControl c in FindObjectsOfType(typeof(CameraControl)))
		{
			Add(c);
		}
	}

	protected void Add(CameraControl c)
	{
		CameraControl known;

		if (controls.TryGetValue(c.name, out known))
		{
			if (known != null)
			{
				return;
			}

			// A destroyed control of the same name gives way to the live one.
			stack.Remove(known);
			blends.Remove(known);
		}

		controls[c.name] = c;
		stack.Add(c);
	}
}
