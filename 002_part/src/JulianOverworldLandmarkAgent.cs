/*
 * Each LateUpdate keeps this object directly under the bird, at a fixed height of -20.
 */
using UnityEngine;

public class JulianOverworldLandmarkAgent : MonoBehaviour
{
	public Transform bird;
	
	public void LateUpdate ()
	{
	  Vector3 p = bird.position;
	  p.y = -20f;
	  transform.position = p;
	}
}
