/*
 * Each frame sends the agent to this object's position, and when SetDestination returns false,
 * falls back to the navMesh object's mesh vertex nearest to it. The indicator is moved to the
 * destination the agent actually holds.
 */
using UnityEngine;

public class NavAgentDestinationTest_Target : MonoBehaviour {

	public NavMeshAgent agent;
	public Transform indicator;
	public GameObject navMesh;
	
	private void Update()
	{
		if (!agent.SetDestination(transform.position)){
			agent.SetDestination(NearestVertexTo(navMesh, transform.position));
		}
		
		indicator.position = agent.destination;
	}
	
	
	
	
	
	/// <summary>
	/// Linear scan of every vertex in the object's local space, comparing squared distances to
	/// avoid square roots; a mesh with no vertices returns the object's local origin in world
	/// space.
	/// </summary>
	public Vector3 NearestVertexTo (GameObject targetObject, Vector3 point) {
		// convert point to local space
		point = targetObject.transform.InverseTransformPoint(point);
		
		Mesh mesh = targetObject.GetComponent<MeshFilter>().mesh;
		float minDistanceSqr = Mathf.Infinity;
		Vector3 nearestVertex = Vector3.zero;
		
		// scan all vertices to find nearest
		foreach (Vector3 vertex in mesh.vertices) {
			Vector3 diff = point - vertex;
			float distSqr = diff.sqrMagnitude;
			
			if (distSqr < minDistanceSqr) {
				minDistanceSqr = distSqr;
				nearestVertex = vertex;
			}
		}
		
		// convert nearest vertex back to world space
		return targetObject.transform.TransformPoint(nearestVertex);
	}
}
