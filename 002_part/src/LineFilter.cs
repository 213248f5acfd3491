/*
 * Rebuilds the attached mesh as a line mesh. Vertex positions, bind poses and bone weights come
 * from the object's own MeshFilter or SkinnedMeshRenderer mesh, while UVs, normals, colors and
 * line indices come from lineData. Awake finds the components and applies once; Apply can be
 * called again after lineData changes.
 */
using UnityEngine;

public class LineFilter : MonoBehaviour
{
    public Mesh lineData;

    protected MeshFilter meshFilter;
    protected SkinnedMeshRenderer skinRenderer;

    public void Awake()
    {
        meshFilter = GetComponent<MeshFilter>();
        skinRenderer = GetComponent<SkinnedMeshRenderer>();

        Apply();
    }

    public void Apply()
    {
        Mesh original = new Mesh();

        if (meshFilter != null)
        {
            original = meshFilter.sharedMesh;
        }
        else if (skinRenderer != null)
        {
            original = skinRenderer.sharedMesh;
        }

        if (original != null && lineData != null)
        {
            Mesh m = new Mesh();

            m.vertices = original.vertices;
            m.bindposes = original.bindposes;
            m.boneWeights = original.boneWeights;
            m.uv = lineData.uv;
            m.normals = lineData.normals;
            m.colors = lineData.colors;
            // Submesh 0 of lineData supplies the index pairs, drawn with line topology.
            m.SetIndices(lineData.GetIndices(0), MeshTopology.Lines, 0);

            if (meshFilter != null)
            {
                meshFilter.mesh = m;
            }
            else if (skinRenderer != null)
            {
                skinRenderer.sharedMesh = m;
            }
        }
    }
}
