/*
 * Spins the object by eulerSpin degrees per second on local axes.
 */
using UnityEngine;

public class MeshTrailTestSpin : MonoBehaviour
{
	public Vector3 eulerSpin;
	
	public void Update()
	{
		transform.Rotate(eulerSpin * Time.deltaTime);
	}
}
