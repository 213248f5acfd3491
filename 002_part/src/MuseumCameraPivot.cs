/*
 * Turns to face horizontally away from target each Update, keeping its rotation when directly
 * above or below the target.
 */
using UnityEngine;

public class MuseumCameraPivot : MonoBehaviour
{
	public Transform target;

	public void Update()
	{
		Vector3 f = transform.position - target.position;
		f.y = 0.0f;
		f.Normalize();

		if(f.sqrMagnitude > 0.0f) {
			transform.forward = f;
		}
	}
}
