// Part of the headless stand-in for the Unity engine (UnityEngine.dll): the legacy Animation
// component, its states and clips with their curves. States keep their times, weights and wrap
// behaviour and advance with the frames; after the frame's Updates the curves of the enabled states pose
// what they animate (a transform's local position, a component's float field), each at its state's time.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		// The stand-in has no animation assets: a scene builder or a test sets the length.
		public AnimationClip() { name = ""; }

		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		internal readonly List<(string path, System.Type type, string property, AnimationCurve curve)> curves = new List<(string, System.Type, string, AnimationCurve)>();

		// The clip's curves are part of the asset: the host's scene builders set them. A Transform's
		// localPosition.x, .y and .z are posed, and on another component (a script) the float field of that
		// name, as Unity animates a script's public float.
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			curves.RemoveAll(c => c.path == relativePath && c.type == type && c.property == propertyName);
			if (curve != null) curves.Add((relativePath, type, propertyName, curve));
		}

		// The clip's events are part of the asset: the host's scene builders add them.
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, slope, slope), new Keyframe(timeEnd, valueEnd, slope, slope));
		}

		// Hermite between the keys by their tangents, as Unity evaluates; held at the first and last keys.
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time) continue;
				float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationEvent
	{
		public string stringParameter;
		public string functionName;
		public float time;
	}

	public class AnimationState
	{
		internal Animation owner;
		internal bool fading;
		internal float fadeTarget;
		internal float fadeRate;
		private float weightValue;
		private readonly string stateName;

		internal AnimationState(Animation owner, string name, AnimationClip clip)
		{
			this.owner = owner;
			this.stateName = name;
			this.clip = clip;
			this.speed = 1f;
			this.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		internal AnimationState CopyFor(Animation newOwner)
		{
			var s = new AnimationState(newOwner, stateName, clip);
			s.enabled = enabled; s.layer = layer; s.speed = speed; s.time = time;
			s.weightValue = weightValue; s.wrapMode = wrapMode;
			s.fading = fading; s.fadeTarget = fadeTarget; s.fadeRate = fadeRate;
			return s;
		}

		public AnimationClip clip { get; private set; }
		internal void SetClip(AnimationClip c) { clip = c; }

		public bool enabled { get; set; }
		public int layer { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public string name { get { return stateName; } }
		public float speed { get; set; }
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }

		public float weight
		{
			get { return weightValue; }
			set { weightValue = value; fading = false; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}

		// Mixing transforms are not kept: a state poses every curve of its clip.
		public void AddMixingTransform(Transform mix)
		{
		}

		internal WrapMode EffectiveWrap()
		{
			if (wrapMode != WrapMode.Default) return wrapMode;
			if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
			return WrapMode.Once;
		}

		// The time the curves are read at: wrapped for a looping clip, else held within the clip.
		internal float SampleTime()
		{
			float len = length;
			if (len <= 0f) return 0f;
			if (EffectiveWrap() == WrapMode.Loop) return time - Mathf.Floor(time / len) * len;
			return Mathf.Clamp(time, 0f, len);
		}

		// Returns true when a Once state has just run to its end (its last pose is still applied).
		internal bool Advance(float dt)
		{
			if (fading)
			{
				weightValue = Mathf.MoveTowards(weightValue, fadeTarget, fadeRate * dt);
				if (weightValue == fadeTarget) fading = false;
			}
			if (!enabled) return false;
			float from = time;
			time += dt * speed;
			float len = length;
			FireEvents(from, time, len);
			switch (EffectiveWrap())
			{
				case WrapMode.Loop:
					// As in Unity, time keeps running past the clip's end; sampling would repeat.
					break;
				case WrapMode.ClampForever:
					if (time > len) time = len;
					if (time < 0f) time = 0f;
					break;
				default: // Once: stop at the end and rewind, as Unity's Once does.
					if ((speed >= 0f && time >= len) || (speed < 0f && time <= 0f))
					{
						enabled = false;
						time = 0f;
						return true;
					}
					break;
			}
			return false;
		}

		// An event fires when the state's time passes it (each cycle for a looping clip), calling the
		// function by name on the object's scripts, with the event or its string when they take one.
		void FireEvents(float from, float to, float len)
		{
			if (clip == null || clip.events.Count == 0 || from == to) return;
			float lo = Mathf.Min(from, to), hi = Mathf.Max(from, to);
			bool loop = EffectiveWrap() == WrapMode.Loop;
			foreach (var ev in clip.events.ToArray())
			{
				int first = loop && len > 0 ? Mathf.FloorToInt(lo / len) : 0, last = loop && len > 0 ? Mathf.FloorToInt(hi / len) : 0;
				for (int k = first; k <= last; k++)
				{
					float t = ev.time + k * len;
					bool crossed = to > from ? (t > from || (t == 0f && from == 0f)) && t <= to : t >= to && t < from;
					if (crossed) Send(ev);
				}
			}
		}

		void Send(AnimationEvent ev)
		{
			foreach (var c in owner.gameObject.GetComponents<MonoBehaviour>())
			{
				var m = Engine.FindMethod(c.GetType(), ev.functionName);
				if (m == null) continue;
				var ps = m.GetParameters();
				object arg = ps.Length == 0 ? null : ps[0].ParameterType == typeof(AnimationEvent) ? (object)ev : ev.stringParameter;
				try { m.Invoke(c, ps.Length == 0 ? null : new[] { arg }); }
				catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> states = new List<AnimationState>();
		private WrapMode wrap = WrapMode.Default;

		public bool playAutomatically = true;

		public WrapMode wrapMode
		{
			get { return wrap; }
			set
			{
				wrap = value;
				foreach (var s in states) s.wrapMode = value;
			}
		}

		internal bool isPlaying
		{
			get
			{
				foreach (var s in states) if (s.enabled) return true;
				return false;
			}
		}

		private AnimationState Find(string name)
		{
			foreach (var s in states) if (s.name == name) return s;
			return null;
		}

		// As in Unity: null for a name the animation holds no state of.
		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(states).GetEnumerator();
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			var s = Find(newName);
			if (s != null)
			{
				s.SetClip(clip);
				return;
			}
			states.Add(new AnimationState(this, newName, clip));
		}

		public void RemoveClip(string clipName)
		{
			states.RemoveAll(s => s.name == clipName);
		}

		public bool Play()
		{
			if (states.Count == 0) return false;
			return Play(states[0].name);
		}

		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null)
			{
				Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (var o in states)
			{
				if (o != s && o.layer == s.layer && o.enabled)
				{
					o.enabled = false;
					o.time = 0f;
				}
			}
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void Blend(string animation, float targetWeight, float fadeLength = 0.3f)
		{
			var s = this[animation];
			if (s == null) return;
			s.enabled = true;
			if (fadeLength <= 0f)
			{
				s.weight = targetWeight;
				return;
			}
			s.fading = true;
			s.fadeTarget = targetWeight;
			s.fadeRate = 1f / fadeLength;
		}

		public void Stop()
		{
			foreach (var s in states)
			{
				s.enabled = false;
				s.time = 0f;
				s.fading = false;
			}
		}

		public void Stop(string name)
		{
			var s = Find(name);
			if (s == null) return;
			s.enabled = false;
			s.time = 0f;
			s.fading = false;
		}

		public void Rewind()
		{
			foreach (var s in states) s.time = 0f;
		}

		public void Sample() { Pose(null); }

		// Each animated property takes its states' values by weight, higher layers first (a layer whose weights
		// pass what the higher ones left is scaled down to it); weights summing under 1 are normalized.
		void Pose(Dictionary<AnimationState, float> ended)
		{
			var posing = new List<(AnimationState state, float at)>();
			foreach (var s in states)
				if (s.clip != null && s.clip.curves.Count > 0 && s.weight > 0f)
				{
					if (s.enabled) posing.Add((s, s.SampleTime()));
					else if (ended != null && ended.TryGetValue(s, out float end)) posing.Add((s, end));
				}
			if (posing.Count == 0) return;
			var bindings = new HashSet<(string, System.Type, string)>();
			foreach (var p in posing)
				foreach (var c in p.state.clip.curves) bindings.Add((c.path, c.type, c.property));
			foreach (var (path, type, property) in bindings)
			{
				float sum = 0f, left = 1f;
				foreach (var layer in posing.Select(p => p.state.layer).Distinct().OrderByDescending(l => l))
				{
					float layerWeight = 0f, layerSum = 0f;
					foreach (var p in posing)
					{
						if (p.state.layer != layer) continue;
						foreach (var c in p.state.clip.curves)
							if (c.path == path && c.type == type && c.property == property)
							{
								layerWeight += p.state.weight;
								layerSum += p.state.weight * c.curve.Evaluate(p.at);
							}
					}
					if (layerWeight <= 0f || left <= 0f) continue;
					float scale = layerWeight > left ? left / layerWeight : 1f;
					sum += layerSum * scale;
					left -= layerWeight * scale;
				}
				if (left < 1f) Set(path, type, property, sum / (1f - left));
			}
		}

		void Set(string path, System.Type type, string property, float value)
		{
			Transform target = path == "" ? transform : transform.Find(path);
			if (target == null) return;
			if (type != null && type != typeof(Transform))
			{
				// A component's float field (public or serialized), on the component of that type at the path.
				Component component = target.gameObject.GetComponent(type);
				var field = type.GetField(property, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (component != null && field != null && field.FieldType == typeof(float)) field.SetValue(component, value);
				return;
			}
			Vector3 p = target.localPosition;
			switch (property)
			{
				case "localPosition.x": p.x = value; break;
				case "localPosition.y": p.y = value; break;
				case "localPosition.z": p.z = value; break;
				default: return;
			}
			target.localPosition = p;
		}

		public void SyncLayer(int layer) { }

		private void Start()
		{
			if (playAutomatically && states.Count > 0 && !isPlaying) Play();
		}

		// Called by the engine after the frame's Updates and coroutines, before LateUpdate, as Unity animates.
		internal void Animate()
		{
			float dt = Time.deltaTime;
			var ended = new Dictionary<AnimationState, float>();
			foreach (var s in states.ToArray())
				if (s.Advance(dt)) ended[s] = s.speed >= 0f ? s.length : 0f;
			Pose(ended);
		}

		// Called by the engine on a clone made by Instantiate: the clone gets its own states.
		internal override void AfterClone()
		{
			var copy = new List<AnimationState>();
			foreach (var s in states) copy.Add(s.CopyFor(this));
			states = copy;
		}
	}
}
