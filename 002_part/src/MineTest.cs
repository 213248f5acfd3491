/*
 * Spins its object about its own up axis at five degrees per second, independent of frame rate.
 */
using UnityEngine;

public class MineTest : MonoBehaviour {
	public void Update()
	{
		transform.Rotate(Vector3.up * Time.deltaTime * 5);
	}
}
