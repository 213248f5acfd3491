/*
 * Builds a point mesh of starCount stars at distance starOffset from the origin, each with a
 * random grey brightness from 0.25 to 1.
 */
using UnityEngine;

public class BarStars : MonoBehaviour {
	
	public int starCount;
	public float starOffset;
	
	public void Start() {
		Mesh mesh = new Mesh();
		
		Vector3[] verts = new Vector3[starCount];
		Color[] colors = new Color[starCount];
		int[] indices = new int[starCount];
		
		for (int i = 0; i < starCount; i++) {
			Vector3 point = new Vector3(0, 0, starOffset);
			
			float p = Random.value;
			// Cubing and a random sign pack most p values near 0, and jitter of ±0.025 is added.
			// The p*25 degree yaw then sets each star's angle off the circle swept by the random x
			// rotation: p = 0.5 cubes to 0.125, which is 3.125 degrees.
			p = p*p*p;
			p *= Random.value < 0.5f ? -1 : 1;
			p += (Random.value*2 - 1)*0.025f;
			
			Quaternion swap = Quaternion.Euler(Random.value*360.0f, 0, 0);
			swap *= Quaternion.Euler(0, p*25, 0);

			
			Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, swap, Vector3.one);
			point = matrix.MultiplyPoint3x4(point);
			
			verts[i] = point;
		}
		
		mesh.vertices = verts;
		
		for (int i = 0; i < starCount; i++) {
			colors[i] = Color.white*Random.Range(0.25f, 1.0f);
		}
		
		mesh.colors = colors;
		
		for (int i = 0; i < starCount; i++) {
			indices[i] = i;
		}
		
		mesh.SetIndices(indices, MeshTopology.Points, 0);
		
		GetComponent<MeshFilter>().mesh = mesh;
	}
}
