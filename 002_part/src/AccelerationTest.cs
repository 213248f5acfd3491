/*
 * Each frame moves this object toward the target through Maths.AccelerateTowards, which keeps a
 * velocity from frame to frame, and marks the target in red and this object in yellow with debug
 * rays and wire spheres.
 */
using UnityEngine;

public class AccelerationTest : MonoBehaviour
{
    public Transform target;
    public float maxSpeed;
    public float acceleration;

    /// <summary>
    /// Passed by reference so each step continues from the velocity the previous step left.
    /// </summary>
    protected Vector3 velocity;

    public void Start ()
    {
        
    }

    public void Update ()
    {
        transform.position = Maths.AccelerateTowards(transform.position, target.position, ref velocity, acceleration, maxSpeed);
        Debug.DrawRay(target.position, Vector3.up, Color.red);
        Debug.DrawRay(transform.position, Vector3.up, Color.yellow);
    }

    public void OnDrawGizmos ()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(target.position, 0.25f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, 0.25f);
    }
}
