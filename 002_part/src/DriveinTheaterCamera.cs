/*
 * Spins this object about its Y axis at speed degrees per second of game time.
 */
using UnityEngine;

public class DriveinTheaterCamera : MonoBehaviour
{
	public float speed;

	public void Update()
	{
		transform.localEulerAngles = new Vector3 (0f, Time.time * speed, 0f);
	}
}
