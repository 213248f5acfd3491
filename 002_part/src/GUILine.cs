/*
 * Base for line shapes drawn through GL in an orthographic 0-to-1 viewport space, with the
 * positioning math shared by GUIMesh.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]

public abstract class GUILine : Line
{
	public bool screenSpace;
	public bool correctAspectRatio;
	public Vector2 screenOffset = Vector2.zero;
	
	public override void Render(RenderPass p, Plane[] planes)
	{	
		if(p!=pass)
			return;
			
		Vector3 wP = transform.position;
		Vector3 vP = wP;

		// The width-to-height ratio f, for example about 1.78 at 1920 by 1080.
		float f = Camera.main.pixelWidth/Camera.main.pixelHeight;

		if(!screenSpace)
		{
			vP = Camera.main.WorldToViewportPoint(wP);
		}
		
		if(correctAspectRatio)
		{
			// The position x is multiplied by f here and the matrix below scales by 1/f. The
			// anchor therefore ends at its original x, the offset is divided by f, and local
			// shapes keep square proportions.
			vP.x *= f;
		}

		// Depth is shrunk so that world distances stay inside the orthographic clip range.
		vP.z *= 0.001f;

		vP.x += screenOffset.x;
		vP.y += screenOffset.y;

		// The transform is moved temporarily so localToWorldMatrix includes the viewport position,
		// and it is restored after drawing.
		transform.position = vP;

		Matrix4x4 M = Matrix4x4.Scale( new Vector3( correctAspectRatio ? 1f/f : 1f, 1f, 1f ) ) * transform.localToWorldMatrix;

		GL.PushMatrix();
		renderer.material.SetPass(0);
		GL.LoadOrtho();
		GL.MultMatrix( M );

		OnDrawLines();

		GL.PopMatrix ();

		transform.position = wP;
	}
}
