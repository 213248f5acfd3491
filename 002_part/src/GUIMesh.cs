/*
 * Draws a mesh's triangles immediately through GL, using per-vertex colors, in the same
 * orthographic viewport space as GUILine.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]

public class GUIMesh : Primitive
{
	public bool screenSpace;
	public bool correctAspectRatio;

	protected MeshFilter meshFilter;
	
	public Vector2 screenOffset = Vector2.zero;
	
	public virtual void Start()
	{
		meshFilter = GetComponent<MeshFilter>();
	}

	public override void OnDrawPrimitive()
	{
		// A disabled renderer hides the mesh, because this method skips drawing.
		if(renderer.enabled == false)
			return;

		Mesh m = meshFilter.sharedMesh;
		int[] tri = m.triangles;
		Color[] c = m.colors;
		Vector3[] v = m.vertices;

		float f = Camera.main.pixelWidth/Camera.main.pixelHeight;

		Vector3 wP = transform.position;
		Vector3 vP = wP;

		if(!screenSpace)
		{
			vP = Camera.main.WorldToViewportPoint(wP);
		}

		if(correctAspectRatio)
		{
			vP.x *= f;
		}

		vP.z *= 0.001f;

		vP.x += screenOffset.x;
		vP.y += screenOffset.y;

		transform.position = vP;

		Matrix4x4 M = Matrix4x4.Scale(new Vector3(correctAspectRatio ? 1f/f : 1f, 1f, 1f)) * transform.localToWorldMatrix;

		GL.PushMatrix();
		renderer.material.SetPass(0);
		GL.LoadOrtho();
		GL.MultMatrix(M);
		GL.Begin(GL.TRIANGLES);

		// Each index in the triangle list looks up both a vertex and a color, so the mesh must
		// have a color for every vertex.
		for(int i=0; i<tri.Length; ++i)
		{
			int j = tri[i];
			GL.Color(c[j]);
			GL.Vertex(v[j]);
		}

		GL.End ();
		GL.PopMatrix ();

		// Restores the world position that was overwritten above for building the matrix.
		transform.position = wP;
  	}

  	public override bool isVisible(Plane[] planes)
  	{
  		// Always reports visible, so this mesh is never culled against the planes.
  		return true;
  	}
}
