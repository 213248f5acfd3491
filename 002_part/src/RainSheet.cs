/*
 * Fills a mesh with random rain streaks drawn as line segments: each particle is a head point
 * somewhere in the ±particleExtents box and a tail at head plus particleVector. Start creates the
 * mesh and filter and must run before GenerateParticles, and each later call rerolls every streak.
 */
using UnityEngine;

public class RainSheet : MonoBehaviour {
  public int particleCount;
  public Vector3 particleExtents;
  public Vector3 particleVector;
  public Color headColor;
  public Color tailColor;
  
  protected MeshFilter meshFilter;
  
  public void Start () {
    Mesh mesh = new Mesh();
    mesh.name = "RainSheet";
    
    meshFilter = gameObject.AddComponent<MeshFilter>();
    meshFilter.mesh = mesh;
    
    GenerateParticles();
  }
  
  public void GenerateParticles () {
    int index, mindex;
    // Two vertices per particle, so each array holds particleCount × 2 entries.
    Vector3[] vertices = new Vector3[particleCount * 2];
    Vector3[] normals = new Vector3[particleCount * 2];
    Vector2[] uvs = new Vector2[particleCount * 2];
    int[] indices = new int[particleCount * 2];
    Color[] colors = new Color[particleCount * 2];
    
    for (index = 0; index < particleCount; index++) {
      mindex = index * 2;
      
      vertices[mindex] = new Vector3(
        Random.Range(-particleExtents.x, particleExtents.x),
        Random.Range(-particleExtents.y, particleExtents.y),
        Random.Range(-particleExtents.z, particleExtents.z)
      );
      vertices[mindex + 1] = vertices[mindex] + particleVector;
      
      // Indices run in order, so each head/tail pair forms one line under MeshTopology.Lines.
      indices[mindex] = mindex;
      indices[mindex + 1] = mindex + 1;
      
      // Head and tail colors are interpolated along each streak.
      colors[mindex] = headColor;
      colors[mindex + 1] = tailColor;
      
      // Normals face -z and UVs stay zero, so only position and color vary.
      normals[mindex] = -Vector3.forward;
      normals[mindex + 1] = -Vector3.forward;
    }
    
    Mesh mesh = meshFilter.mesh;
    mesh.vertices = vertices;
    mesh.colors = colors;
    mesh.normals = normals;
    mesh.uv = uvs;
    mesh.SetIndices(indices, MeshTopology.Lines, 0);
  }

}
