/*
 * Base class for objects drawn directly with GL by PrimitiveManager. Each instance joins the
 * shared list on Awake, where the list is re-sorted into ascending layer order, and leaves it on
 * OnDestroy. Update picks a pre- or post-render pass from the material's Queue tag. Render draws
 * only in that pass, only if the subclass reports itself visible, and uses the object's transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Primitive : MonoBehaviour, System.IComparable<Primitive>
{
    public int mask = -1;
    public int layer;

    protected RenderPass pass;

    public abstract bool isVisible(Plane[] planes);
    public abstract void OnDrawPrimitive();

    public int CompareTo(Primitive other)
    {
        // Lower layers sort first; layers 2 and 5 compare as −3.
        return (layer - other.layer);
    }
	
	public virtual void Awake()
	{
        PrimitiveManager.primitives.Add(this);
        PrimitiveManager.primitives.Sort();
	}

    public virtual void OnDestroy()
    {
        PrimitiveManager.primitives.Remove(this);
    }

    public virtual void Update()
    {
        string queue = renderer.material.GetTag("Queue", false, "Geometry");

        if (queue.StartsWith("Transparent"))
        {
            pass = RenderPass.PostRender;
        }
        else
        {
            pass = RenderPass.PreRender;
        }
    }

    public virtual void Render(RenderPass p, Plane[] planes)
    {
        if (p != pass) return;

        if (isVisible(planes))
        {
            renderer.material.SetPass(0);

            GL.PushMatrix();
            GL.MultMatrix(transform.localToWorldMatrix);
            OnDrawPrimitive();
            GL.PopMatrix();
        }
    }
}
