using UnityEngine;

// A component that lets the player click on something to drop the marker
// at the specified location, without having to hit that object himself
public class MarkerHint : MonoBehaviour
{
    public Transform hint;
    public float minDistance;
    public float maxDistance;
    public bool silent;
    public bool dropAtOrigin;

    public void OnCursorUpAsButton(){
        // When the user clicks on something, move the marker
        if( Marker.main ){
            // Measured from this object, not from the hint, to the follower.
            float distance = Vector3.Distance(transform.position,Marker.main.follower.transform.position);
            // Does nothing when the follower is within maxDistance.
            if( distance > maxDistance ){
                if( hint ){
                    Marker.main.Drop(hint.position,silent);
                } else if( dropAtOrigin ) {
                    Marker.main.Drop(transform.position,silent);
                } else if( renderer ){
                    // Figure out where the surface hit is from the
                    // object's point of view from the nav mesh follower
                    var b = (transform.position - Marker.main.follower.transform.position).normalized;
                    // Pull back minDistance along the approach direction, in addition to the
                    // bounds offset.
                    var p = b * minDistance;
                    // Since renderer is already non-null in this branch, it is always
                    // renderer.bounds.
                    var m = renderer ? renderer.bounds : collider.bounds;
                    b.x *= m.extents.x;
                    b.y *= m.extents.y;
                    b.z *= m.extents.z;
                    // Worked example: direction (1,0,0), extents x 2, minDistance 1 gives a point
                    // 3 units short of the centre on the follower's side.
                    Marker.main.Drop(transform.position - b - p,silent);
                } else {
                    Marker.main.Drop(transform.position,silent);
                }
            }
        }
    }
}
