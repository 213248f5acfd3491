// Part of the headless stand-in for the Unity engine (UnityEngine.dll): cameras. A perspective
// projection from the transform, fieldOfView and the screen's aspect; no pixels are rendered.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float farClipPlane = 1000f;
		public float nearClipPlane = 0.3f;
		public float fieldOfView = 60f;

		// The first enabled camera on an active GameObject tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (var o in Object.FindObjectsOfType(typeof(Camera)))
				{
					var c = o as Camera;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera")
						return c;
				}
				return null;
			}
		}

		// No camera renders on its own here: the current camera is the main one.
		public static Camera current
		{
			get { return main; }
		}

		public float pixelWidth { get { return (float)Screen.width; } }
		public float pixelHeight { get { return (float)Screen.height; } }
		private float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

		public Matrix4x4 projectionMatrix
		{
			get { return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
		}

		// Camera space is right-handed and looks down -Z.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; }
		}

		private float TanHalfFov { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// x, y in 0..1 across the view; z = distance in front of the camera along its forward.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformDirection(position - transform.position);
			float z = local.z;
			float d = Mathf.Abs(z) < 1e-6f ? (z < 0f ? -1e-6f : 1e-6f) : z;
			float t = TanHalfFov;
			return new Vector3(
				0.5f + 0.5f * local.x / (d * t * aspect),
				0.5f + 0.5f * local.y / (d * t),
				z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float t = TanHalfFov;
			var local = new Vector3(
				(position.x - 0.5f) * 2f * position.z * t * aspect,
				(position.y - 0.5f) * 2f * position.z * t,
				position.z);
			return transform.position + transform.TransformDirection(local);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 through = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, (through - transform.position).normalized);
		}
	}
}
