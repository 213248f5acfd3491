/*
 * Keeps this object at the followed position plus a fixed offset, after that frame's movement.
 */
using UnityEngine;

public class RiftTestFollow : MonoBehaviour {
	public Transform follow;
	public Vector3 offset;
	
	public void LateUpdate()
	{
		transform.position = follow.position + offset;
	}
}
