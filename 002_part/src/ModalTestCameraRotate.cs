/*
 * Turns its object about its own up axis at ten degrees per second.
 */
using UnityEngine;

public class ModalTestCameraRotate : MonoBehaviour {
	public void Update()
	{
		transform.Rotate(Vector3.up * Time.deltaTime * 10);
	}
}
