// Part of the headless stand-in for the Unity engine (UnityEngine.dll): meshes. A Mesh holds the
// arrays set on it (getters return copies, as in Unity), its submesh indices and its bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum MeshTopology
	{
		Triangles = 0,
		Lines = 3,
		Points = 5
	}

	/// <summary>
	/// Empty here; Unity's BoneWeight holds four bone indices and four weights.
	/// </summary>
	public struct BoneWeight
	{
	}

	public sealed class Mesh : Object
	{
		private Vector3[] verts = new Vector3[0];
		private Vector3[] norms = new Vector3[0];
		private Vector2[] uvs = new Vector2[0];
		private Color[] cols = new Color[0];
		private Matrix4x4[] binds = new Matrix4x4[0];
		private BoneWeight[] weights = new BoneWeight[0];
		private List<int[]> subIndices = new List<int[]>();
		private List<MeshTopology> subTopology = new List<MeshTopology>();
		private Bounds meshBounds;

		public Mesh() { name = ""; }

		private static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); } }
		public Vector3[] normals { get { return Copy(norms); } set { norms = Copy(value); } }
		public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
		public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
		public Matrix4x4[] bindposes { get { return Copy(binds); } set { binds = Copy(value); } }
		public BoneWeight[] boneWeights { get { return Copy(weights); } set { weights = Copy(value); } }
		public int vertexCount { get { return verts.Length; } }
		public Bounds bounds { get { return meshBounds; } set { meshBounds = value; } }

		// All triangle submeshes, in order; setting makes a single triangle submesh.
		public int[] triangles
		{
			get
			{
				var all = new List<int>();
				for (int i = 0; i < subIndices.Count; i++)
					if (subTopology[i] == MeshTopology.Triangles) all.AddRange(subIndices[i]);
				return all.ToArray();
			}
			set
			{
				subIndices.Clear();
				subTopology.Clear();
				// Stored unchecked here; Unity rejects indices that reference vertices beyond the
				// vertex count.
				subIndices.Add(Copy(value));
				subTopology.Add(MeshTopology.Triangles);
				RecalculateBounds();
			}
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			// Grows the submesh list to fit here; Unity reports an error when submesh is not below
			// the mesh's submesh count.
			while (subIndices.Count <= submesh)
			{
				subIndices.Add(new int[0]);
				subTopology.Add(MeshTopology.Triangles);
			}
			subIndices[submesh] = Copy(indices);
			subTopology[submesh] = topology;
			RecalculateBounds();
		}

		public int[] GetIndices(int submesh)
		{
			return submesh >= 0 && submesh < subIndices.Count ? Copy(subIndices[submesh]) : new int[0];
		}

		public MeshTopology GetTopology(int submesh)
		{
			return submesh >= 0 && submesh < subTopology.Count ? subTopology[submesh] : MeshTopology.Triangles;
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0)
			{
				meshBounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			var b = new Bounds(verts[0], Vector3.zero);
			for (int i = 1; i < verts.Length; i++) b.Encapsulate(verts[i]);
			meshBounds = b;
		}

		// Makes this mesh hold the same data as source (BakeMesh, MeshFilter.mesh instancing).
		internal void CopyFrom(Mesh source)
		{
			verts = Copy(source.verts);
			norms = Copy(source.norms);
			uvs = Copy(source.uvs);
			cols = Copy(source.cols);
			binds = Copy(source.binds);
			weights = Copy(source.weights);
			subIndices = new List<int[]>();
			foreach (var s in source.subIndices) subIndices.Add(Copy(s));
			subTopology = new List<MeshTopology>(source.subTopology);
			meshBounds = source.meshBounds;
		}
	}
}
