/*
 * Holds an animation at its starting pose for animationDelay seconds, then runs it at speed, just
 * once.
 */
using UnityEngine;

public class XanaduSkeleton : MonoBehaviour {
  public string animationName;
  public float animationDelay;
  public float speed;

  protected float timeout;
  protected bool animationTriggered;

  public void Start () {
    animation.Stop();
    animationTriggered = false;
    timeout = animationDelay;
    animation.Play(animationName); // animation is now the detachable version of the loaded animation
    // Playing at speed zero shows the clip without advancing it.
    animation[animationName].speed = 0;

    foreach (MeshFilter f in GetComponentsInChildren<MeshFilter>()) {
      Bounds b = f.mesh.bounds;
      // Bounds grow tenfold around the same centre, so culling tests a much larger box.
      b.size *= 10;
      f.mesh.bounds = b;
    }
  }

  public void Update () {
    timeout = Mathf.MoveTowards(timeout, 0, Time.deltaTime);
    if (timeout == 0 && !animationTriggered) {
      animationTriggered = true;
      animation[animationName].speed = speed;
    }
  }
}
