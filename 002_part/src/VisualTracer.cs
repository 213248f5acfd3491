using UnityEngine;

public class VisualTracer : MonoBehaviour
{
  public float tracerScale = 0.1f;

  // Draw gizmos while unity is in editor.
  public void OnDrawGizmos()
  {
    // Each edge of the cube equals tracerScale, so the default draws a 0.1-unit cube.
    Gizmos.DrawCube(transform.position, new Vector3(tracerScale, tracerScale, tracerScale));
  }
}
