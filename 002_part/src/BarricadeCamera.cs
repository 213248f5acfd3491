/*
 * Turns the main camera every frame to face cameraFocus.
 */
using UnityEngine;

public class BarricadeCamera : MonoBehaviour {
	public Transform cameraFocus;
	
	public void Update () {
		Camera.main.transform.LookAt(cameraFocus.position);
	}
}
