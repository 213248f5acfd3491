// Part of the headless stand-in for the Unity engine: the frame loop, life-cycle messages by reflection,
// coroutines, Instantiate/Destroy, scene loading through scene builders and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal bool done;
		internal float wakeTime;
		internal Coroutine waitingFor;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool buildingPrefab;
		internal static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static Dictionary<string, Func<Object>> assets = new Dictionary<string, Func<Object>>();
		internal static Dictionary<string, Object> loadedAssets = new Dictionary<string, Object>();
		internal static string pendingLevel;
		internal static string loadedLevel = "";
		internal static bool quitRequested;
		internal static int frameCount;
		internal static List<Object> toDestroy = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return objects.Where(o => !o.destroyed).ToArray();
		}

		internal static Type FindType(string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = asm.GetType(name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = (type, name);
			if (methodCache.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) break;
			}
			methodCache[key] = m;
			return m;
		}

		internal static object Call(Component c, string message, params object[] args)
		{
			var m = FindMethod(c.GetType(), message);
			if (m == null) return null;
			var ps = m.GetParameters();
			object[] callArgs = ps.Length == 0 ? null : ps.Select((p, i) => i < args.Length ? args[i] : null).ToArray();
			object result;
			try
			{
				result = m.Invoke(c, callArgs);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			// A message that is a coroutine (IEnumerator Start, for example) runs as one, as in Unity.
			if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
			return result;
		}

		internal static void Awake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.enabled && !c.destroyed && c.owner.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				if (!c.awoken) Awake(c);
				else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
			}
			foreach (var child in go.transform.children.ToArray())
				if (child.owner.isActive) Activate(child.owner);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var child in go.transform.children.ToArray())
				if (child.owner.isActive) Deactivate(child.owner);
			foreach (var c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb) { foreach (var r in mb.coroutines) r.done = true; mb.coroutines.Clear(); }
				if (c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
			}
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				var m = FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				Call(c, methodName, hasValue ? new[] { value } : new object[0]);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + methodName + " has no receiver on " + go.name);
		}

		// Coroutines run their first step at once, then resume each frame after Update.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { methodName = methodName };
			co.stack.Push(routine);
			owner.coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (co.waitingFor != null && !co.waitingFor.done) return;
				co.waitingFor = null;
				if (co.wakeTime > Time.time) return;
				var top = co.stack.Peek();
				if (!top.MoveNext())
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object current = top.Current;
				if (current is WaitForSeconds w) { co.wakeTime = Time.time + w.seconds; return; }
				if (current is Coroutine other) { co.waitingFor = other; if (!other.done) return; continue; }
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				return;
			}
		}

		static void ResumeCoroutines()
		{
			foreach (var go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || c.destroyed) continue;
					foreach (var co in mb.coroutines.ToArray())
						if (!co.done) Step(co);
					mb.coroutines.RemoveAll(x => x.done);
				}
			}
		}

		static List<Behaviour> ActiveBehaviours()
		{
			var list = new List<Behaviour>();
			foreach (var go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components)
					if (c is Behaviour b && b.enabled && !b.destroyed && b.awoken) list.Add(b);
			}
			return list;
		}

		static void Broadcast(string message)
		{
			foreach (var b in ActiveBehaviours())
				if (!b.destroyed && b.enabled && b.owner.activeInHierarchy && b.started) Call(b, message);
		}

		internal static void Frame()
		{
			frameCount++;
			// Game time always moves by the fixed frameTime of 0.02 seconds (times timeScale) per
			// frame, however long the frame really took; Unity measures the real time between
			// frames.
			Time.Advance();
			Input.BeginFrame();
			foreach (var b in ActiveBehaviours())
				if (!b.started && !b.destroyed && b.enabled && b.owner.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			// As in Unity: FixedUpdate first, then the physics step sends the trigger messages.
			Broadcast("FixedUpdate");
			Physics.UpdateTriggers();
			Broadcast("Update");
			ResumeCoroutines();
			foreach (var b in ActiveBehaviours())
				if (b is Animation animation && b.started && !b.destroyed && b.enabled && b.owner.activeInHierarchy) animation.Animate();
			Broadcast("LateUpdate");
			Render();
			GUI.BeginFrame();
			// OnGUI is sent once per frame here; Unity calls it several times per frame, once for
			// each GUI event such as layout and repaint.
			Broadcast("OnGUI");
			GUI.EndFrame();
			// Objects given to Destroy are only removed here, after rendering and OnGUI; Unity
			// destroys them after the current Update loop and before rendering.
			FlushDestroyed();
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		static HashSet<Renderer> visible = new HashSet<Renderer>();

		// No pixels: the render messages go out as Unity sends them around drawing the main camera's view.
		static void Render()
		{
			Camera cam = Camera.main;
			if (cam) SendToBehaviours(cam.gameObject, "OnPreRender");
			var now = new HashSet<Renderer>();
			foreach (var go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var r in go.GetComponents<Renderer>())
					if (r.enabled && r.isVisible) { now.Add(r); SendToBehaviours(go, "OnWillRenderObject"); }
			}
			foreach (var r in now)
				if (!visible.Contains(r)) SendToBehaviours(r.gameObject, "OnBecameVisible");
			foreach (var r in visible)
				if (!now.Contains(r) && r) SendToBehaviours(r.gameObject, "OnBecameInvisible");
			visible = now;
			if (cam) SendToBehaviours(cam.gameObject, "OnPostRender");
		}

		static void SendToBehaviours(GameObject go, string message)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b && b.enabled && b.started && !b.destroyed) Call(b, message);
		}

		internal static void FlushDestroyed()
		{
			while (toDestroy.Count > 0)
			{
				var batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (immediate) DestroyNow(obj);
			else if (!obj.pendingDestroy) { obj.pendingDestroy = true; toDestroy.Add(obj); }
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray()) DestroyNow(child.owner);
				bool active = go.live && go.activeInHierarchy;
				var components = go.components.ToArray();
				// As in Unity, every component is disabled before any of the object's components is destroyed.
				if (active) foreach (var c in components) if (!c.destroyed && c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
				foreach (var c in components) DestroyComponent(c, false);
				go.destroyed = true;
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform here destroys its whole GameObject; Unity refuses, logs
				// an error and leaves the object alone.
				if (c is Transform) { DestroyNow(c.owner); return; }
				DestroyComponent(c, c.owner.live && c.owner.activeInHierarchy);
				c.owner.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb) { foreach (var r in mb.coroutines) r.done = true; }
			if (active && c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		internal static void LoadLevelNow(string level)
		{
			// The current scene is torn down even when no builder is registered for the level,
			// leaving an empty scene; Unity logs an error for a level it can't load and keeps the
			// current scene.
			foreach (var go in LiveObjects())
				if (go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
			loadedLevel = level;
			if (sceneBuilders.TryGetValue(level, out var build)) build();
			else Console.WriteLine("(no scene builder for '" + level + "': the scene is empty)");
		}

		// Instantiate: the clone's components get copies of every field; references into the cloned
		// hierarchy point at the copies.
		internal static Object Instantiate(Object original)
		{
			if (original is GameObject go) return CloneHierarchy(go);
			if (original is Component c) return CloneHierarchy(c.owner).GetComponent(c.GetType());
			// Any other asset, such as a TextAsset, comes back as the same instance and is not
			// copied, unlike Unity, which clones it.
			return original;
		}

		static GameObject CloneHierarchy(GameObject source)
		{
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = buildingPrefab;
			buildingPrefab = true;
			GameObject copy;
			try { copy = CopyObjects(source, null, map); }
			finally { buildingPrefab = wasBuilding; }
			var pairs = map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList();
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (var p in map)
			{
				if (p.Value is Transform t)
				{
					var s = (Transform)p.Key;
					t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
				}
				if (p.Value is Component c) c.AfterClone();
			}
			copy.name = source.name + "(Clone)";
			copy.transform.parentTransform = null;
			foreach (var g in map.Values.OfType<GameObject>()) { g.live = true; objects.Add(g); }
			if (copy.activeInHierarchy) Activate(copy);
			return copy;
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.isActive = source.isActive;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
			foreach (var c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.owner = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in source.transform.children)
				CopyObjects(child.owner, go.transform, map);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			// Every instance field is copied, private and non-serializable ones included; Unity
			// copies only serialized fields and leaves the rest as the new instance's constructor
			// sets them.
			for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "coroutines") continue;
					object v = f.GetValue(from);
					f.SetValue(to, Remap(v, map));
				}
			}
			to.name = from.name;
		}

		static int serialDepth;

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var type = v.GetType();
			if (type.IsArray)
			{
				var arr = (Array)((Array)v).Clone();
				for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)v) list.Add(Remap(item, map));
				return list;
			}
			// Dictionaries are copied entry by entry here, while Unity does not serialize them, so
			// a Unity clone gets only what the field initializer makes.
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var dict = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in (IDictionary)v) dict[e.Key] = Remap(e.Value, map);
				return dict;
			}
			// A serializable class of the scripts (e.g. a list entry in the inspector) is stored by value:
			// the clone gets its own copy, its references remapped (nested at most 7 deep, as in Unity).
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type)
				&& type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Engine).Assembly && serialDepth < 7)
			{
				object copy = Activator.CreateInstance(type, true);
				serialDepth++;
				try
				{
					for (var t = type; t != null && t != typeof(object); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(copy, Remap(f.GetValue(v), map));
				}
				finally { serialDepth--; }
				return copy;
			}
			return v;
		}

		internal static Object LoadAsset(string name, Type type)
		{
			if (loadedAssets.TryGetValue(name, out var cached) && !cached.destroyed && (type == null || type.IsInstanceOfType(cached))) return cached;
			if (assets.TryGetValue(name, out var make))
			{
				bool was = buildingPrefab;
				buildingPrefab = true;
				Object asset;
				try { asset = make(); }
				finally { buildingPrefab = was; }
				if (type == null || type.IsInstanceOfType(asset)) { loadedAssets[name] = asset; return asset; }
			}
			// Unlike Unity's Resources folders in the build, only builders registered through
			// EngineHost are searched, and then files named without extension in a Resources
			// directory beside the program, which load as TextAsset.
			if (type == null || type == typeof(TextAsset) || type == typeof(Object))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
				if (Directory.Exists(dir))
					foreach (var file in Directory.GetFiles(dir))
						if (Path.GetFileNameWithoutExtension(file) == name)
							return new TextAsset(File.ReadAllText(file)) { name = name };
			}
			return null;
		}

		internal static void Reset()
		{
			foreach (var go in LiveObjects()) DestroyNow(go);
			objects.Clear();
			toDestroy.Clear();
			sceneBuilders.Clear();
			assets.Clear();
			loadedAssets.Clear();
			pendingLevel = null;
			loadedLevel = "";
			quitRequested = false;
			frameCount = 0;
			Time.Reset();
			Random.Reset();
			Input.Reset();
			Screen.SetResolution(1280, 720, false);
			Physics.Reset();
			visible.Clear();
			GUI.Reset();
			Shader.ResetGlobals();
		}
	}

	/// <summary>
	/// The host's handle on the stand-in engine (not part of Unity's API): the host program and the tests
	/// register scene builders and assets, load the first scene, run frames and queue input through it.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>Registers what a scene holds: the builder creates its GameObjects when the level loads.</summary>
		public static void RegisterScene(string name, Action build) { Engine.sceneBuilders[name] = build; }

		/// <summary>Registers an asset that Resources.Load finds by name: a prefab (GameObject) or a plain asset.
		/// Objects created while the builder runs are assets: they take no part in frames.</summary>
		public static void RegisterAsset(string name, Func<Object> build) { Engine.assets[name] = build; }

		/// <summary>Builds a prefab (a GameObject kept as an asset) that Instantiate copies.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			bool was = Engine.buildingPrefab;
			Engine.buildingPrefab = true;
			try { return build(); }
			finally { Engine.buildingPrefab = was; }
		}

		public static void LoadScene(string name) { Engine.LoadLevelNow(name); }

		public static string loadedLevel { get { return Engine.loadedLevel; } }

		public static bool quitRequested { get { return Engine.quitRequested; } }

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.Frame();
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames(Mathf.Max(1, (int)Math.Ceiling(seconds / Time.frameTime - 0.0001f)));
		}

		/// <summary>Destroys every object, forgets scenes and assets, and sets time and input back to the start.</summary>
		public static void Reset() { Engine.Reset(); }

		public static void PressKey(KeyCode key) { Input.queuedKeys.Add(key); }
		public static void PressMouseButton(int button) { Input.queuedButtons.Add(button); }
		public static void SetAxis(string axis, float value) { Input.queuedAxes[axis] = value; }

		/// <summary>Presses the IMGUI button showing this text in the next frame.</summary>
		public static void ClickButton(string text) { GUI.pendingClick = text; }

		public static IEnumerable<GameObject> Objects() { return Engine.LiveObjects(); }
	}

	public static class Time
	{
		internal const float frameTime = 0.02f;
		static float scaledTime, unscaled, delta;

		public static float time { get { return scaledTime; } }
		public static float deltaTime { get { return delta; } }
		internal static float unscaledTime { get { return unscaled; } }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// The value is only stored: nothing reads it to set the physics step.
		/// </summary>
		public static float fixedDeltaTime { get; set; } = frameTime;
		internal static int frameCount { get { return Engine.frameCount; } }

		internal static void Advance()
		{
			delta = frameTime * timeScale;
			scaledTime += delta;
			unscaled += frameTime;
		}

		internal static void Reset()
		{
			scaledTime = unscaled = delta = 0;
			timeScale = 1f;
			fixedDeltaTime = frameTime;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>
		/// Both values are fixed here, whatever machine or editor runs the code.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			// Only sets a flag that makes EngineHost.RunFrames stop; unlike Unity's player, the
			// process keeps running.
			Engine.quitRequested = true;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadAsset(path, null); }
		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadAsset(path, systemTypeInstance); }
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to standard error, not to a Unity console or player log.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		/// <summary>
		/// The Debug and Gizmos drawing calls below have empty bodies and draw nothing, where Unity
		/// draws in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public struct LayerMask
	{
		int mask;
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(names, layerName);
			if (i >= 0) return i;
			return Physics.NamedLayer(layerName);
		}
	}
}
