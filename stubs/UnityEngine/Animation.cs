// Part of the headless stand-in for the Unity engine (UnityEngine.dll): the legacy Animation
// component, its states and clips. States keep their times, weights and wrap behaviour and advance
// with the frames.
using System.Collections;
using System.Collections.Generic;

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

		// The clip's events are part of the asset: the host's scene builders add them.
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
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

		// Nothing is posed, so a mixing transform changes nothing.
		public void AddMixingTransform(Transform mix)
		{
		}

		internal WrapMode EffectiveWrap()
		{
			if (wrapMode != WrapMode.Default) return wrapMode;
			if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
			return WrapMode.Once;
		}

		internal void Advance(float dt)
		{
			if (fading)
			{
				weightValue = Mathf.MoveTowards(weightValue, fadeTarget, fadeRate * dt);
				if (weightValue == fadeTarget) fading = false;
			}
			if (!enabled) return;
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
					}
					break;
			}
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

		// Nothing is posed in the stand-in: sampling only keeps the states' times.
		public void Sample() { }

		public void SyncLayer(int layer) { }

		private void Start()
		{
			if (playAutomatically && states.Count > 0 && !isPlaying) Play();
		}

		private void Update()
		{
			float dt = Time.deltaTime;
			foreach (var s in states.ToArray()) s.Advance(dt);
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
