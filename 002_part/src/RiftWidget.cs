/*
 * Orients and sizes a widget relative to RiftSightline.main's ray origin just before each camera
 * renders it. It can face along the line from that origin, and it can rescale to span a fixed
 * viewport height, adjusted by RiftWidgetGlobals.main unless ignoreGlobals is set. Because
 * OnWillRenderObject needs a renderer, Start builds an invisible point mesh around the child
 * renderers when none exists.
 */
using UnityEngine;

public class RiftWidget : MonoBehaviour
{

    public bool ignoreGlobals;
    public bool faceCamera;
    public bool rollWithCamera;
    public bool uniformViewportScale;
    public float viewportScale = 1;

    public void Start()
    {
        if (renderer == null)
            BuildRenderer();
    }
    public void OnWillRenderObject()
    {
        // Direction from the sightline origin to the widget.
        var camToObj = (transform.position - RiftSightline.main.ray.origin).normalized;
        if (faceCamera) {
            // Without roll, world up keeps the widget upright.
            var cameraUp = rollWithCamera ? RiftSightline.main.transform.up : Vector3.up;
            transform.rotation = Quaternion.LookRotation(camToObj, cameraUp);
        }

        if (uniformViewportScale)
        {
            float scale = viewportScale;
            // The current camera's pose is saved, moved to the sightline origin along the widget
            // line to measure the widget's viewport position, and restored before the method
            // returns.
            var _l = Camera.current.transform.position;
            var _r = Camera.current.transform.rotation;
            Camera.current.transform.position = RiftSightline.main.ray.origin;
            Camera.current.transform.forward = -camToObj;
            var center = Camera.current.WorldToViewportPoint(transform.position);
            if (RiftWidgetGlobals.main != null && !ignoreGlobals)
            {
                scale *= RiftWidgetGlobals.main.uniformScaleMultiplier;
                // Shrinks the scale with depth. For example, depth 2 with correction 0.1 gives
                // ×0.8, and minUniformScale then sets a floor.
                scale *= 1 - Mathf.Abs(center.z) * RiftWidgetGlobals.main.uniformScaleDepthCorrection;
                scale = Mathf.Max(RiftWidgetGlobals.main.minUniformScale, scale);
            }
            // A point scale viewport units above the centre, turned back into world space. Its
            // distance becomes the uniform scale, so the widget covers a constant share of the
            // view height.
            var up = Camera.current.ViewportToWorldPoint(center + Vector3.up * scale);
            Camera.current.transform.position = _l;
            Camera.current.transform.rotation = _r;
            var dist = Vector3.Distance(up, transform.position);
            transform.localScale = Vector3.one * dist;
        }
    }


    public void BuildRenderer()
    {
        // Starts at the local origin with zero size, so the origin is always inside the bounds.
        var bounds = new Bounds(Vector3.zero, Vector3.zero);
        var renderers = GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            // Only each renderer's world-space min and max corners are converted, not all eight
            // corners.
            bounds.Encapsulate(transform.InverseTransformPoint(renderer.bounds.min));
            bounds.Encapsulate(transform.InverseTransformPoint(renderer.bounds.max));
        }

        var filter = GetComponent<MeshFilter>();
        if (filter == null)
            filter = gameObject.AddComponent<MeshFilter>();
        var mesh = new Mesh();
        mesh.vertices = new Vector3[] {
			new Vector3(bounds.min.x, bounds.min.y, bounds.min.z),
			new Vector3(bounds.max.x, bounds.min.y, bounds.min.z),
			new Vector3(bounds.min.x, bounds.max.y, bounds.min.z),
			new Vector3(bounds.max.x, bounds.max.y, bounds.min.z),
			new Vector3(bounds.min.x, bounds.min.y, bounds.max.z),
			new Vector3(bounds.max.x, bounds.min.y, bounds.max.z),
			new Vector3(bounds.min.x, bounds.max.y, bounds.max.z),
			new Vector3(bounds.max.x, bounds.max.y, bounds.max.z)
		};
        // Point topology gives vertices without faces, which is enough for the renderer to have
        // bounds.
        mesh.SetIndices(new int[] {
			0, 1, 2, 3, 4, 5, 6, 7
		}, MeshTopology.Points, 0);
        mesh.RecalculateBounds();
        filter.mesh = mesh;
        var rend = GetComponent<MeshRenderer>();
        if (rend == null)
            rend = gameObject.AddComponent<MeshRenderer>();
        // The shader writes no colour and no depth, so the mesh stays invisible but still gets
        // render callbacks.
        rend.material = new Material("Shader \"RiftWidget\" {SubShader {\n ColorMask 0\n ZWrite Off\n Pass {}\n }}");
    }

}
