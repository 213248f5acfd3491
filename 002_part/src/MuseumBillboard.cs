/*
 * Turns the object every LateUpdate to face the main camera around the vertical axis only: LookAt
 * aims it, then the flattened forward keeps it upright.
 */
using UnityEngine;

public class MuseumBillboard : MonoBehaviour
{
	public void LateUpdate()
	{
		transform.LookAt(Camera.main.transform.position);
		
		Vector3 f = transform.forward;
		// Dropping y removes the pitch; for example, a forward of (0, 0.6, 0.8) becomes (0, 0,
		// 0.8), which is used as a direction.
		f.y = 0.0f;
		
		transform.forward = f;
	}
}
