/*
 * Builds a point mesh of starCount dots, each 400 units from the origin and crowded around one
 * great circle with random brightness, then hands it to the MeshFilter.
 */
using UnityEngine;

public class MeteorSightingStars : MonoBehaviour {
	public int starCount;

	public void Start() {
		Mesh mesh = new Mesh();
		
		Vector3[] vertices = new Vector3[starCount];
		Color[] colors = new Color[starCount];
		int[] indices = new int[starCount];
		Vector3 v;
		float f;
		
		for(int i = 0; i < starCount; i++) {
			v = new Vector3(0.0f, 0.0f, 400.0f);
			
			f = Random.value;
			// Cubing keeps the magnitude within 0..1 but pulls most values toward 0, so 0.5
			// becomes 0.125 and stars bunch near the circle.
			f = f * f * f;
			f *= Random.value < 0.5f ? -1 : 1;
			f += (Random.value * 2.0f - 1.0f) * 0.025f;
			
			Quaternion q = Quaternion.Euler(Random.value * 360.0f, 0.0f, 0.0f);
			// Yaw reaches at most about 25.6 degrees off the circle swept by the random pitch.
			q *= Quaternion.Euler(0.0f, f * 25.0f, 0.0f);
			
			Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, q, Vector3.one);
			
			v = m.MultiplyPoint3x4(v);
			
			vertices[i] = v;
		}
		
		mesh.vertices = vertices;
		
		for(int i = 0; i < starCount; i++) {
			colors[i] = Color.white * Random.Range(0.25f, 1.0f);
		}
		
		mesh.colors = colors;
		
		for(int i = 0; i < starCount; i++) {
			indices[i] = i;
		}
		
		mesh.SetIndices(indices, MeshTopology.Points, 0);

	GetComponent<MeshFilter>().mesh = mesh;
}
}
