// Part of the headless stand-in for the Unity engine: colliders by their bounds, Physics.Raycast against them (a box
// collider as its turned box), and trigger messages (OnTriggerEnter/Stay/Exit) from bounds overlap once a frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger { get; set; }

		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }

		Bounds WorldBounds()
		{
			Bounds local = LocalBounds();
			Vector3 c = local.center, e = local.extents;
			var b = new Bounds(transform.TransformPoint(c), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		/// <summary>
		/// Raycasts and trigger overlaps treat the sphere as this cube, corners included, where
		/// Unity tests the round sphere surface, so a hit near a corner or an overlap there has no
		/// match in Unity.
		/// </summary>
		internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override Bounds LocalBounds()
		{
			Mesh mesh = sharedMesh;
			if (mesh == null) { var mf = GetComponent<MeshFilter>(); if (mf) mesh = mf.sharedMesh; }
			return mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static List<string> extraLayers = new List<string>();

		internal static int NamedLayer(string name)
		{
			if (!extraLayers.Contains(name)) extraLayers.Add(name);
			return 8 + extraLayers.IndexOf(name);
		}

		internal static void Reset() { touching.Clear(); }

		static IEnumerable<Collider> LiveColliders()
		{
			foreach (var go in Engine.LiveObjects())
				if (go.activeInHierarchy)
					foreach (var c in go.GetComponents<Collider>())
						if (c.enabled) yield return c;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			var ray = new Ray(origin, direction);
			float best = float.MaxValue;
			bool found = false;
			foreach (var c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 normal;
				if (!Hit(c, ray, out float d, out normal) || d > distance || d >= best) continue;
				best = d;
				found = true;
				hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d), normal = normal };
			}
			return found;
		}

		// A box collider is met as the box its transform turns and scales, in its own axes; the other kinds by their bounds.
		static bool Hit(Collider c, Ray ray, out float d, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 s = c.transform.lossyScale;
			if (c is BoxCollider && s.x * s.y * s.z != 0f)
			{
				Transform t = c.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin), dir = t.InverseTransformPoint(ray.origin + ray.direction) - o;
				Bounds local = c.LocalBounds();
				if (dir.magnitude < 1e-12f || !local.IntersectRay(new Ray(o, dir), out d)) { d = 0f; return false; }
				normal = t.TransformDirection(FaceNormal(local, o + dir.normalized * d));
				d /= dir.magnitude;
				return true;
			}
			Bounds b = c.bounds;
			if (!b.IntersectRay(ray, out d)) return false;
			normal = FaceNormal(b, ray.GetPoint(d));
			return true;
		}

		static Vector3 FaceNormal(Bounds b, Vector3 p)
		{
			Vector3 local = p - b.center, e = b.extents;
			float x = e.x > 0 ? Mathf.Abs(local.x) / e.x : 0, y = e.y > 0 ? Mathf.Abs(local.y) / e.y : 0, z = e.z > 0 ? Mathf.Abs(local.z) / e.z : 0;
			if (y >= x && y >= z) return local.y >= 0 ? Vector3.up : Vector3.down;
			if (x >= z) return local.x >= 0 ? Vector3.right : -Vector3.right;
			return local.z >= 0 ? Vector3.forward : -Vector3.forward;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
		}

		internal static void UpdateTriggers()
		{
			var colliders = LiveColliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Any two enabled colliders on different objects, one of them a trigger, get
					// trigger messages here once their world bounds overlap; Unity also requires a
					// Rigidbody on one of the pair.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject) continue;
					if (Overlap(a.bounds, b.bounds)) now.Add((a, b));
				}
			foreach (var pair in now)
			{
				string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(pair.Item1, pair.Item2, message);
			}
			foreach (var pair in touching)
				if (!now.Contains(pair)) Send(pair.Item1, pair.Item2, "OnTriggerExit");
			touching = now;
		}

		static void Send(Collider a, Collider b, string message)
		{
			if (a) Engine.SendMessage(a.gameObject, message, b, true, SendMessageOptions.DontRequireReceiver);
			if (b && a) Engine.SendMessage(b.gameObject, message, a, true, SendMessageOptions.DontRequireReceiver);
		}
	}
}
