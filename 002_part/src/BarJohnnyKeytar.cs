/*
 * Draws the strap as a five-segment line mesh through six transforms. LateUpdate rebuilds the
 * vertices from their world positions converted into this object's local space, so the line
 * follows them after they have moved for the frame.
 */
using UnityEngine;

public class BarJohnnyKeytar : MonoBehaviour
{
	public Transform strap_1;
	public Transform strap_2;
	public Transform strap_3;
	public Transform strap_4;
	public Transform strap_5;
	public Transform strap_6;

	public Color strapColor;

	protected Mesh mesh;
	protected MeshFilter meshFilter;

	public void Start()
	{
		mesh = new Mesh();
		mesh.vertices = new Vector3[6];
		mesh.normals = new Vector3[6];

		Color[] colors = new Color[6];
		for (int i = 0; i < 6; i++)
		{
			colors[i] = strapColor;
		}
		mesh.colors = colors;

		// Index pairs join each point to the next: 0-1, 1-2 and so on up to 4-5.
		mesh.SetIndices
		(
			new int[]
			{
				0, 1,
				1, 2,
				2, 3,
				3, 4,
				4, 5
			},
			MeshTopology.Lines,
			0
		);

		meshFilter = GetComponent<MeshFilter>();
		meshFilter.mesh = mesh;
	}

	public void LateUpdate()
	{
		mesh.vertices = new Vector3[6]
		{
			transform.InverseTransformPoint(strap_1.position),
			transform.InverseTransformPoint(strap_2.position),
			transform.InverseTransformPoint(strap_3.position),
			transform.InverseTransformPoint(strap_4.position),
			transform.InverseTransformPoint(strap_5.position),
			transform.InverseTransformPoint(strap_6.position)
		};
		// Bounds are recomputed so culling uses where the strap is now.
		mesh.RecalculateBounds();
		meshFilter.mesh = mesh;
	}
}
