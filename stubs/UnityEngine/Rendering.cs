// Part of the headless stand-in for the Unity engine (UnityEngine.dll): renderers, mesh filters,
// textures, fonts, lights and projectors. Nothing is drawn; they hold what is set, and a
// renderer's bounds and visibility are computed from its mesh, transform and the main camera.
namespace UnityEngine
{
	public class Texture : Object
	{
		private readonly int w, h;

		internal Texture(int width, int height)
		{
			name = "";
			w = width;
			h = height;
		}

		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : base(width, height) { }
	}

	public class Font : Object
	{
	}

	public class Renderer : Component
	{
		// The shared materials; an entry marked owned is this renderer's own instance.
		private Material[] mats = new Material[1];
		private bool[] owned = new bool[1];

		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				EnsureSlots(1);
				mats[0] = value;
				owned[0] = false;
			}
		}

		public Material material
		{
			get
			{
				EnsureSlots(1);
				Instance(0);
				return mats[0];
			}
			set
			{
				EnsureSlots(1);
				mats[0] = value;
				owned[0] = true;
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < mats.Length; i++) Instance(i);
				return (Material[])mats.Clone();
			}
			set
			{
				mats = value != null ? (Material[])value.Clone() : new Material[0];
				owned = new bool[mats.Length];
				for (int i = 0; i < owned.Length; i++) owned[i] = true;
			}
		}

		private void EnsureSlots(int n)
		{
			if (mats.Length >= n) return;
			var m = new Material[n];
			var o = new bool[n];
			mats.CopyTo(m, 0);
			owned.CopyTo(o, 0);
			mats = m;
			owned = o;
		}

		private void Instance(int i)
		{
			if (owned[i]) return;
			Material copy;
			if (mats[i] != null)
			{
				copy = new Material(mats[i]);
				copy.name = mats[i].name + " (Instance)";
			}
			else copy = new Material();
			mats[i] = copy;
			owned[i] = true;
		}

		internal virtual Mesh BoundsMesh()
		{
			var filter = GetComponent<MeshFilter>();
			return filter != null ? filter.sharedMesh : null;
		}

		public Bounds bounds
		{
			get
			{
				var mesh = BoundsMesh();
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = mesh.bounds;
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 c = local.center, e = local.extents;
				Bounds world = new Bounds(m.MultiplyPoint3x4(c - e), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					var corner = new Vector3(
						c.x + ((i & 1) != 0 ? e.x : -e.x),
						c.y + ((i & 2) != 0 ? e.y : -e.y),
						c.z + ((i & 4) != 0 ? e.z : -e.z));
					world.Encapsulate(m.MultiplyPoint3x4(corner));
				}
				return world;
			}
		}

		// Inside the main camera's view frustum (false when there is no main camera).
		public bool isVisible
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy) return false;
				var cam = Camera.main;
				if (cam == null) return false;
				return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam), bounds);
			}
		}

		// Called by the engine on a clone made by Instantiate: the clone shares the original's
		// materials (its instances included) until it asks for its own.
		internal override void AfterClone()
		{
			mats = (Material[])mats.Clone();
			owned = new bool[mats.Length];
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum SkinQuality
	{
		Bone1 = 1
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public SkinQuality quality;
		public Mesh sharedMesh;

		internal override Mesh BoundsMesh() { return sharedMesh; }

		// No skinning happens: the baked mesh is the shared mesh as it is.
		public void BakeMesh(Mesh mesh)
		{
			if (mesh == null || sharedMesh == null) return;
			mesh.CopyFrom(sharedMesh);
		}
	}

	public class MeshFilter : Component
	{
		private Mesh shared;
		private bool ownMesh;

		public Mesh sharedMesh
		{
			get { return shared; }
			set { shared = value; ownMesh = false; }
		}

		// This filter's own mesh: a copy of the shared mesh made on first use (or a new mesh).
		public Mesh mesh
		{
			get
			{
				if (!ownMesh || shared == null)
				{
					var m = new Mesh();
					if (shared != null)
					{
						m.CopyFrom(shared);
						m.name = shared.name + " Instance";
					}
					shared = m;
					ownMesh = true;
				}
				return shared;
			}
			set { shared = value; ownMesh = true; }
		}

		internal override void AfterClone()
		{
			ownMesh = false;
		}
	}

	public class Light : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public float intensity = 1f;
		public float range = 10f;
	}

	public class Projector : Behaviour
	{
		public Material material;
		public float orthographicSize = 2f;
	}
}
