/*
 * Turns a click on the overworld map into a destination marker for the truck. The actor-lock and
 * actor-release events toggle dialogActive so that clicks are ignored during dialog. On a click,
 * any current actor is released and the clicked point is tested as an agent destination. If no
 * path can be set, the point is replaced by the nearest vertex of the nav mesh object's mesh
 * before the marker is dropped there.
 */
using UnityEngine;

public class OverworldTrigger : MarkerTrigger {

  public GameObject navMeshObject;

  public NavMeshAgent agent;

  private Mesh navMesh;

  protected bool dialogActive = false;

  public void Start() {
    this.navMesh = navMeshObject.GetComponent<MeshFilter>().mesh;
    Cursor.main.EnterScreenSpace();
    EventManager.AddEventListener("actor-lock", delegate() {
      this.dialogActive = true;
    });
    EventManager.AddEventListener("actor-release", delegate() {
      this.dialogActive = false;
    });
  }

  public override void OnCursorUp() {

    if(dialogActive) {
      return;
    }

    if(Actor.current != null) {
      Actor.current.Release();
        Marker.main.Unlock(false);
    }

    Vector3 hit = Cursor.main.position;
	// The current destination is saved and restored afterwards, so the test call does not redirect
	// the truck; only its return value is used.
	Vector3 curDest = agent.destination;
    if(!agent.SetDestination(hit)) {
      hit = GetNearestVertex(hit);
    }
	agent.SetDestination(curDest);

    this.cursorActive = false;

    Marker.main.Drop(hit, false, true);
  }


  /*
   * Copied from http://forum.unity3d.com/threads/finding-nearest-vertex-to-a-world-point.136555/
   */
	private Vector3 GetNearestVertex(Vector3 point) {
    // convert point to local space
		point = navMeshObject.transform.InverseTransformPoint(point);

    // Linear search over every vertex. Squared distances avoid square roots without changing which
    // vertex is closest. With no vertices the result is the object's own origin.
    float minDistanceSqr = Mathf.Infinity;
    Vector3 nearestVertex = Vector3.zero;
		foreach(Vector3 vert in this.navMesh.vertices) {
      // Calc squared distance
      Vector3 diff = point - vert;
      float distToVertSqr = diff.sqrMagnitude;

      // Store minimum
      if(distToVertSqr < minDistanceSqr) {
        minDistanceSqr = distToVertSqr;
        nearestVertex = vert;
      }
    }

    // convert nearest vertext back to world space
		return navMeshObject.transform.TransformPoint(nearestVertex);
  }

}
