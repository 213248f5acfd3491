/*
 * Slides this object toward the point (0, 1, 0) at one unit per second. Once less than 80% of its
 * starting distance remains, it fades an _Alpha value on two materials. When its z coordinate
 * reaches zero, alpha resets and the object jumps back to z = -30.
 */
using UnityEngine;

public class CutoffTest : MonoBehaviour
{
    public Transform obj;
    public Transform fog;

    protected float initialDistance;
    protected float alpha = 1f;

    public void Start ()
    {
        // Measured once, so later ratios compare against the first position even after the z
        // reset.
        initialDistance = Mathf.Abs(Vector3.Distance(transform.position, Vector3.up));
    }

    public void Update ()
    {
        transform.position = Vector3.MoveTowards(transform.position, Vector3.up, Time.deltaTime);
        // Remaining distance as a fraction of the start: 1 at the start and 0 on arrival.
        var dist = Mathf.Abs(Vector3.Distance(transform.position, Vector3.up)) / initialDistance;
        if (dist < 0.8f)
        {
            // Fades slowly, at 0.08 per second, so a full fade from 1 takes 12.5 seconds.
            alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime * 0.08f);
        }
        // sharedMaterial changes the material asset itself, so every object using it fades too.
        obj.renderer.sharedMaterial.SetFloat("_Alpha", alpha);
        fog.renderer.sharedMaterial.SetFloat("_Alpha", alpha);
        // Vector3.MoveTowards returns the target exactly on arrival, so this exact comparison can
        // succeed.
        if (transform.position.z == 0)
        {
    
            alpha = 1;
            transform.position = new Vector3 (transform.position.x, transform.position.y, -30);
        }
    }
}
