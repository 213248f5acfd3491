/*
 * Makes this transform the shared reflection transform for MeshReflection at start.
 */
using UnityEngine;

public class PuddleTest : MonoBehaviour {
	public void Start()
	{
		MeshReflection.globalReflectionTransform = transform;
	}
}
