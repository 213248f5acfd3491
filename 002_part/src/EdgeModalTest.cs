/*
 * Each frame, projects the actor into viewport space. If it falls outside a margin band at the
 * screen edge, the point is pulled back along its line from the centre onto the band, a side is
 * chosen for a modal, and a debug line is drawn from the screen centre to the clamped point.
 */
using UnityEngine;

public class EdgeModalTest : MonoBehaviour
{
    public Transform actor;

    public void Start ()
    {
        
    }

    public void Update ()
    {
        var showModal = false;
        var placement = ModalPlacement.Above;
        // The pixel sizes are floats, so a landscape screen gives a ratio below 1 and a narrower
        // horizontal margin.
        float aspectRatio = Camera.main.pixelHeight / Camera.main.pixelWidth;
        var margin2D = new Vector2(0.1f * aspectRatio, 0.1f);
        // Half-extents of the allowed area in the −1 to 1 space.
        var mask2D = new Vector2(1f - margin2D.x, 1f - margin2D.y);
        var point = Camera.main.WorldToViewportPoint(actor.position);
        // Remaps viewport 0–1 to −1–1 with the screen centre at 0.
        var target2D = new Vector2(point.x * 2 - 1, point.y * 2 - 1);
        // Scaling x by the same factor as y keeps the point on its ray from the centre. For
        // example, (0.5, 1.8) with a mask of 0.9 becomes (0.25, 0.9).
        if (target2D.y > mask2D.y) {
            target2D.x *= mask2D.y / target2D.y;
            target2D.y = mask2D.y;
            showModal = true;
            placement = ModalPlacement.Below;
        }
        if (target2D.y < -mask2D.y) {
            target2D.x *= -mask2D.y / target2D.y;
            target2D.y = -mask2D.y;
            showModal = true;
            placement = ModalPlacement.Above;
        }
        // These checks run on the already clamped point, and they run after the top and bottom
        // checks, so their placement overrides.
        if (target2D.x > mask2D.x) {
            target2D.y *= mask2D.x / target2D.x;
            target2D.x = mask2D.x;
            showModal = true;
            placement = ModalPlacement.Left;
        }
        if (target2D.x < -mask2D.x) {
            target2D.y *= -mask2D.x / target2D.x;
            target2D.x = -mask2D.x;
            showModal = true;
            placement = ModalPlacement.Right;
        }
        if (showModal) {
            // Back to 0–1 viewport coordinates for ViewportToWorldPoint, at the actor's own depth.
            target2D.x = target2D.x * 0.5f + 0.5f;
            target2D.y = target2D.y * 0.5f + 0.5f;
            Debug.DrawLine(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z)), Camera.main.ViewportToWorldPoint(new Vector3(target2D.x, target2D.y, point.z)));
        }
    }
}
