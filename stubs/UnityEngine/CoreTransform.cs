// Part of the headless stand-in for the Unity engine: Transform, a hierarchy with real local/world math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 ownLocalPosition = Vector3.zero;
		Quaternion ownLocalRotation = Quaternion.identity;
		Vector3 ownLocalScale = Vector3.one;

		public Vector3 localPosition { get { return ownLocalPosition; } set { ownLocalPosition = value; } }
		public Quaternion localRotation { get { return ownLocalRotation; } set { ownLocalRotation = value; } }
		public Vector3 localScale { get { return ownLocalScale; } set { ownLocalScale = value; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				// A parent that is this transform or one of its descendants is accepted here
				// without a check, unlike Unity, which refuses such a circular hierarchy.
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				localScale = parentTransform == null ? worldScale : Divide(worldScale, parentTransform.lossyScale);
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = ownLocalScale;
				for (var p = parentTransform; p != null; p = p.parentTransform)
					s = Vector3.Scale(s, p.ownLocalScale);
				return s;
			}
		}

		internal Transform root
		{
			get
			{
				var t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? ownLocalPosition : parentTransform.TransformPoint(ownLocalPosition); }
			set { ownLocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? ownLocalRotation : parentTransform.rotation * ownLocalRotation; }
			set { ownLocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return ownLocalRotation.eulerAngles; }
			set { ownLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(ownLocalPosition, ownLocalRotation, ownLocalScale);
				return parentTransform == null ? m : parentTransform.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, where
			// Unity throws its own out-of-bounds exception.
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public Transform Find(string path)
		{
			Transform t = this;
			if (path.StartsWith("/"))
			{
				// A leading slash starts from the scene's top-level objects, whether active or not.
				string[] parts = path.Substring(1).Split(new[] { '/' }, 2);
				t = null;
				foreach (var go in Engine.LiveObjects())
					if (go.transform.parentTransform == null && go.name == parts[0]) { t = go.transform; break; }
				if (t == null || parts.Length == 1) return t;
				path = parts[1];
			}
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var child in t.children)
					if (child.gameObject.name == part && !child.destroyed) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = ownLocalRotation * Vector3.Scale(point, ownLocalScale) + ownLocalPosition;
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(ownLocalRotation) * (p - ownLocalPosition), ownLocalScale);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			ownLocalRotation = ownLocalRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Translate(Vector3 translation)
		{
			position += TransformDirection(translation);
		}
	}
}
