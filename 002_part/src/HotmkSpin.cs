/*
 * Rotates by eulerSpin degrees per second.
 */
using UnityEngine;

public class HotmkSpin : MonoBehaviour
{
	public Vector3 eulerSpin;

	public void Update()
	{
		transform.Rotate(eulerSpin * Time.deltaTime);
	}
}
