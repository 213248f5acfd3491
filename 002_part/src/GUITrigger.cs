/*
 * Gives a GUI element a mouse trigger by building a child GameObject that holds a trigger
 * BoxCollider and its own GUITrigger, which points back to this one as its parent. On each
 * FixedUpdate while the box is dirty, the parent converts its position to viewport space and adds
 * the offset and the extents. It then converts both corners back to world points and sizes the
 * child's box from them, facing the camera. LateUpdate marks the box dirty again, so it is
 * recomputed at most once after each LateUpdate. Cursor messages sent to the child are forwarded
 * to the parent's GameObject.
 */
using UnityEngine;

/// <summary>
/// Special trigger represents a box trigger on a guitext. 
/// Instead of setting the trigger bounds on the BoxCollider itself, it computes the trigger geometry from a viewport-space offset and extents.
/// </summary>
public class GUITrigger : MonoBehaviour
{
    public Vector2 offset;
    public Vector2 extents;
    public bool screenSpace = false;

    [System.NonSerialized]
    [HideInInspector]
    public float depthBias = 0f;

    public bool correctAspectRatio = false;

    [HideInInspector]
    public GUITrigger parent;

    [HideInInspector]
    public GUITrigger child;

    protected BoxCollider boxCollider;
    protected bool dirty = true;

    /// <summary>
    /// Reports the child's position once the child exists; that position is the world-space
    /// lower-left corner set in FixedUpdate.
    /// </summary>
    public Vector3 position
    {
        get
        {
            return child != null ? child.transform.position : transform.position;
        }
    }

    public void Start()
    {
        // The created child already has a BoxCollider, so when its own GUITrigger starts, this
        // check fails and no further child is made.
        if (!collider)
        {
            GameObject go = new GameObject("Trigger");
            go.transform.parent = this.transform;
            boxCollider = go.AddComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            go.layer = this.gameObject.layer;
            child = go.AddComponent<GUITrigger>();
            child.parent = this;
        }
    }

    public void OnEnable()
    {
        if(boxCollider) boxCollider.enabled = true;
    }

    public void OnDisable()
    {
        if(boxCollider) boxCollider.enabled = false;
    }

	public void OnDestroy()
	{
		// Destroying the parent also removes the generated child object.
		if (child)
			GameObject.Destroy (child.gameObject);
	}

    public void FixedUpdate()
    {
        if (dirty && child)
        {
            Vector2 extentsAdjusted;
            float aspectRatio; 

            if (correctAspectRatio)
            {
                // The pixel sizes are floats, so a landscape screen narrows the width by its ratio
                // when correction is on.
                aspectRatio = Camera.main.pixelHeight / Camera.main.pixelWidth;
                extentsAdjusted = new Vector2(extents.x * aspectRatio, extents.y);
            }
            else
            {
                aspectRatio = 1f;
                extentsAdjusted = extents;
            }


            // Viewport coords given in [0..1,0..1]
            Vector3 lowerLeft = Camera.main.WorldToViewportPoint(transform.position);

            // In screen-space mode the transform's x and y are used as viewport coordinates
            // directly, and the depth is placed just past the near clip plane.
            if (screenSpace)
            {
                lowerLeft.x = transform.position.x;
                lowerLeft.y = transform.position.y;
                lowerLeft.z = Camera.main.nearClipPlane + lowerLeft.z * 0.1f;
            }
            else
            {
                lowerLeft.z += depthBias;
            }

            // The x offset is scaled by the same ratio as the extents; the ratio is 1 when
            // correction is off.
            lowerLeft.x += offset.x * aspectRatio;
            lowerLeft.y += offset.y;
            
            Vector3 upperRight = lowerLeft + new Vector3(extentsAdjusted.x, extentsAdjusted.y, 0f);

            lowerLeft = Camera.main.ViewportToWorldPoint(lowerLeft);
            upperRight = Camera.main.ViewportToWorldPoint(upperRight);

            child.transform.position = lowerLeft;
            child.transform.forward = Camera.main.transform.forward;

            // The size is measured between the two corners in the child's local space, and depth
            // is zeroed so the box lies flat toward the camera.
            Vector3 boundsSize = child.transform.InverseTransformPoint(upperRight) - child.transform.InverseTransformPoint(lowerLeft);
            boundsSize.z = 0f;

            // The box is centred on the child's origin, which is the lower-left corner. Doubling
            // the span lets it reach the upper-right corner, so a span of 0.2 gives a size of 0.4.
            boxCollider.size = boundsSize * 2f;

            dirty = false;
        }
    }

    public void LateUpdate()
    {
        dirty = true;
    }

    protected void SendParentMessage(string name)
    {
        // The parent GUITrigger also receives the forwarded message, but its own parent is null,
        // so forwarding stops there.
        if (parent)
        {
            parent.gameObject.SendMessage(name, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnCursorEnter()
    {
        SendParentMessage("OnCursorEnter");
    }

    public void OnCursorOver()
    {
        SendParentMessage("OnCursorOver");
    }

    public void OnCursorExit()
    {
        SendParentMessage("OnCursorExit");
    }

    public void OnCursorDown()
    {
        SendParentMessage("OnCursorDown");
    }

    public void OnCursorUp()
    {
        SendParentMessage("OnCursorUp");
    }

    public void OnCursorUpAsButton()
    {
        SendParentMessage("OnCursorUpAsButton");
    }

    public void OnCursorDrag()
    {
        SendParentMessage("OnCursorDrag");
    }
}
