using UnityEngine;

// this component assumes lines drawn within a single quad mesh
//   the quad's mesh direction is probably not useful.  the line's direction is what's important
public class XanaduVectorLines : MonoBehaviour {
  /// <summary>
  /// Sets U to the distance along the vertex path from the first vertex, so a shader can measure
  /// along the line however the quad is laid out. V is fixed at 0.5.
  /// </summary>
  public void Start () {
    MeshFilter mf = GetComponent<MeshFilter>();
    Mesh m = mf.mesh;
    float totalLength = 0;
    Vector3[] verts = m.vertices;
    Vector2[] uvs = new Vector2[m.vertexCount];

    Vector3 previousPoint = verts[0];

    // for infinities to stop happening
    uvs[0] = new Vector2(0, 0.5f);

    for (int i = 1; i < m.vertexCount; i += 1) {
      // add the distance between each vertex
      totalLength += Vector3.Distance(previousPoint, verts[i]);
      
      uvs[i] = new Vector2(totalLength, 0.5f);

      previousPoint = verts[i];
    }

    m.uv = uvs;
    mf.mesh = m;
  }
}
