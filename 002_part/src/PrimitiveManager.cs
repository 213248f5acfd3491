/*
 * Camera component that clears the target itself and draws every registered Primitive whose mask
 * shares a bit with its own. Opaque primitives are drawn in OnPreRender and transparent ones in
 * OnPostRender, all culled against frustum planes computed once in OnPreRender.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrimitiveManager : MonoBehaviour
{
    public int mask = -1;
    public bool clearDepth = true;
    public bool clearColor = true;

    public static List<Primitive> primitives = new List<Primitive>();

    protected Plane[] planes = new Plane[0];

    public void Update()
    {
        // Camera clearing is turned off, so only the GL.Clear below clears the target.
        camera.clearFlags = CameraClearFlags.Nothing;
    }

    public void OnPreRender()
    {
        GL.Clear(clearDepth, clearColor, camera.backgroundColor);

        planes = GeometryUtility.CalculateFrustumPlanes(camera);

        foreach (Primitive p in primitives)
        {
            if (p.gameObject.activeInHierarchy && p.renderer.enabled && ((p.mask & mask) != 0))
            {
                p.Render(RenderPass.PreRender, planes);
            }
        }
    }

    public void OnPostRender()
    {
        foreach (Primitive p in primitives)
        {
            if (p.gameObject.activeInHierarchy && p.renderer.enabled && ((p.mask & mask) != 0))
            {
                p.Render(RenderPass.PostRender, planes);
            }
        }
    }
}
