/*
 * Each LateUpdate moves vertex 1 of this object's mesh to the shoulder's position in local space,
 * so that end of the lines follows the shoulder.
 */
using UnityEngine;

public class DistilleryTapeRecorderLines : MonoBehaviour {
	
	// Positions
	public Transform shoulder;
	
	// Meshes
	protected MeshFilter meshFilter;
	
	public void Start () {
		meshFilter = GetComponent<MeshFilter>();
	}
	
	public void LateUpdate () {
		Mesh mesh = meshFilter.mesh;
		Vector3[] verts = mesh.vertices;
		verts[1] = transform.InverseTransformPoint(shoulder.position);
		mesh.vertices = verts;
	}
}
