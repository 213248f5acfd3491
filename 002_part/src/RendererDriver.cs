/*
 * Propagates renderer visibility and one material property through a tree of drivers. A driver
 * whose input names another object finds the first RendererDriver there with the same property
 * name and joins its children list; after that it is updated only through that parent. A root
 * driver reads either the input object's renderer or its own in each LateUpdate. It pushes the
 * enabled state and the property value down the tree, and each level writes under its own
 * propertyName after its own filter.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RendererDriverInput
{
    public GameObject gameObject;
    public RendererDriverPropertyType propertyType;
    public string propertyName;
}

public class RendererDriver : MonoBehaviour
{
    /// <summary>
    /// When true, the enabled state flows down along with the property.
    /// </summary>
    public bool inheritVisibility = true;

    public RendererDriverPropertyType propertyType;
    public string propertyName;

    public RendererDriverInput input;

    [HideInInspector]
    public List<RendererDriver> children;

    /// <summary>
    /// Set once a source driver adopts this one; an adopted driver skips its own LateUpdate.
    /// </summary>
    protected bool isChild;

    public virtual void Start()
    {
        if (children == null)
            children = new List<RendererDriver>();

        // The double negation uses UnityEngine.Object's bool conversion, so an unassigned or
        // destroyed object counts as absent.
        if (!!input.gameObject)
        {
            RendererDriver[] drivers = input.gameObject.GetComponents<RendererDriver>();

            foreach (RendererDriver driver in drivers)
            {
                // Only the first driver with a matching property name adopts this one.
                if (driver.propertyName == input.propertyName)
                {
                    // The source's Start may not have run yet, so create its children list if needed.
                    if (driver.children == null)
                        driver.children = new List<RendererDriver>();
                    driver.children.Add(this);
                    isChild = true;
                    break;
                }
            }
        }
    }

    public virtual void OnDestroy()
    {
        if (!!input.gameObject)
        {
            RendererDriver[] drivers = input.gameObject.GetComponents<RendererDriver>();

            foreach (RendererDriver driver in drivers)
            {
                if (driver.propertyName == input.propertyName)
                {
                    // Unlike Start, removal runs on every matching driver, not just the first.
                    driver.children.Remove(this);
                }
            }
        }
    }

    public virtual void LateUpdate()
    {
        if (!isChild)
        {
            if (input.gameObject)
			{
                // Apply inherited values.
				
				if (inheritVisibility)
				{
					ApplyEnabled(input.gameObject.renderer.enabled);
				}

                // Properties flow only when both names are non-empty, and the value is read using
                // the input's type.
                if (input.propertyName.Length > 0 && propertyName.Length > 0)
                {
                    switch (input.propertyType)
                    {
                        case RendererDriverPropertyType.Float:
                            ApplyFloatProperty(input.gameObject.renderer.material.GetFloat(input.propertyName));
                            break;

                        case RendererDriverPropertyType.Vector:
                            ApplyVectorProperty(input.gameObject.renderer.material.GetVector(input.propertyName));
                            break;

                        case RendererDriverPropertyType.Color:
                            ApplyColorProperty(input.gameObject.renderer.material.GetColor(input.propertyName));
                            break;
                    }
                }
            }
            else
			{
                // With no input object, the driver re-applies its own renderer's state and
                // property, which pushes them down to its children.
                if (inheritVisibility)
				{
					ApplyEnabled(renderer.enabled);
				}

                if (propertyName.Length > 0)
                {
                    switch (propertyType)
                    {
                        case RendererDriverPropertyType.Float:
                            ApplyFloatProperty(renderer.material.GetFloat(propertyName));
                            break;

                        case RendererDriverPropertyType.Vector:
                            ApplyVectorProperty(renderer.material.GetVector(propertyName));
                            break;

                        case RendererDriverPropertyType.Color:
                            ApplyColorProperty(renderer.material.GetColor(propertyName));
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recurses depth-first through the whole subtree.
    /// </summary>
    public virtual void ApplyEnabled(bool v)
    {
        renderer.enabled = v;

        // Propagate to all children
        foreach (RendererDriver child in children)
        {
            child.ApplyEnabled(v);
        }
    }

    /// <summary>
    /// Children get the unfiltered value and apply their own filters; e.g. a parent filter that
    /// doubles 1 to 2 does not reach a child, which still receives 1.
    /// </summary>
    public virtual void ApplyFloatProperty(float v)
    {
		// Pass the property to this renderer, and also to all child renderers.
        renderer.material.SetFloat(propertyName, FilterFloatProperty(v));
        
        foreach (RendererDriver child in children)
        {
            child.ApplyFloatProperty(v);
        }
    }

    public virtual void ApplyVectorProperty(Vector4 v)
    {
        renderer.material.SetVector(propertyName, FilterVectorProperty(v));
        
        foreach (RendererDriver child in children)
        {
            child.ApplyVectorProperty(v);
        }
    }

    public virtual void ApplyColorProperty(Color v)
    {
        renderer.material.SetColor(propertyName, FilterColorProperty(v));
        
        foreach (RendererDriver child in children)
        {
            child.ApplyColorProperty(v);
        }
    }

    /// <summary>
    /// Override points for subclasses; by default values pass through unchanged.
    /// </summary>
    protected virtual float FilterFloatProperty(float v) { return v; }
    protected virtual Vector4 FilterVectorProperty(Vector4 v) { return v; }
    protected virtual Color FilterColorProperty(Color v) { return v; }
}
