/*
 * Finds this renderer's material whose name contains "Reflection". Each LateUpdate passes it the
 * world-to-local and local-to-world matrices of a reflection transform, taken from the per-object
 * field or, failing that, the static globalReflectionTransform. Start also enlarges the mesh
 * bounds fivefold.
 */
using UnityEngine;

public class MeshReflection : MonoBehaviour
{
    public static Transform globalReflectionTransform;

    public Transform reflectionTransform;

    protected Material reflectionMaterial;

	// Use this for initialization
	public void Start()
    {
        // If several materials match, the last one wins.
        foreach (Material m in renderer.materials)
        {
            if (m.name.Contains("Reflection"))
            {
                reflectionMaterial = m;
            }
        }

        MeshFilter mf = GetComponent<MeshFilter>();

        if (mf != null)
        {
            Mesh m = mf.mesh;
            Bounds b = m.bounds;
            // Scaling the size keeps the center; a 2-unit box becomes 10 units.
            b.size *= 5.0f;
            m.bounds = b; 
        }
	}
	
	// Update is called once per frame
	public void LateUpdate()
	{
        if (reflectionMaterial != null)
        {
            Transform t = reflectionTransform;

            if (t == null) 
            {
                reflectionTransform = globalReflectionTransform;
            }

            if (t != null)
            {
                reflectionMaterial.SetMatrix("_World2Reflection", reflectionTransform.worldToLocalMatrix);
                reflectionMaterial.SetMatrix("_Reflection2World", reflectionTransform.localToWorldMatrix);
            }
        }
	}
}
