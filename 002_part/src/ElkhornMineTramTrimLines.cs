/*
 * Draws one coloured line between two joints. Start builds a two-vertex mesh with line topology,
 * and LateUpdate rewrites both vertices each frame in this object's local space, so the line
 * follows the joints after animation has moved them.
 */
using UnityEngine;

public class ElkhornMineTramTrimLines : MonoBehaviour {

    public Color color;
    public Transform armJoint;
    public Transform bodyJoint;

    protected Bounds bounds;
    protected MeshFilter meshFilter;

    public void Start() {
        meshFilter = gameObject.AddComponent<MeshFilter>();
        int[] indices = new int[2] { 0, 1 };
        Vector3[] vertices = new Vector3[2];
        Color[] colors = new Color[2] { color, color };
        Vector3[] normals = new Vector3[2];
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.normals = normals;
        mesh.SetIndices(indices, MeshTopology.Lines, 0);
        meshFilter.mesh = mesh;
    }

    public void LateUpdate() {
        Mesh mesh = meshFilter.mesh;
        Vector3[] vertices = mesh.vertices;
        vertices[0] = transform.InverseTransformPoint(armJoint.position);
        vertices[1] = transform.InverseTransformPoint(bodyJoint.position);
        // The vertex array must be assigned back; editing the copy returned by mesh.vertices alone
        // does not change the mesh.
        mesh.vertices = vertices;
    }

}
