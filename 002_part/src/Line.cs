/*
 * Base class for primitives drawn as line segments. Drawing is routed to OnDrawLines, and
 * visibility is tested against a box built from the two end points that subclasses supply.
 */
using UnityEngine;

// General purpose class for Primitives that are based on line segments
public class Line : Primitive {
    public Line() {
    }
	
    public override void OnDrawPrimitive()
	{
		OnDrawLines();
	}

    public virtual void OnDrawLines() {
    }

    public virtual Vector3 GetMinPoint()
	{
		return Camera.main.transform.position;
	}

    public virtual Vector3 GetMaxPoint()
	{
		return Camera.main.transform.position;
	}
	
	public override bool isVisible(Plane[] planes)
	{
		Vector3 minPoint = transform.TransformPoint(GetMinPoint());
		Vector3 maxPoint = transform.TransformPoint(GetMaxPoint());
		
		// The box starts at the object's position with zero size, so the tested box always
		// contains that position as well as both transformed points.
		Bounds bounds = new Bounds(transform.position,Vector3.zero);
		
		bounds.Encapsulate(minPoint);
		bounds.Encapsulate(maxPoint);
		
		if (GeometryUtility.TestPlanesAABB(planes, bounds))
            return true;
        return false;
    }
}
