/*
 * Pans the main camera's local x and y from the Horizontal and Vertical axes, scaled by speed and
 * frame time, and logs any of four joystick buttons pressed this frame.
 */
using UnityEngine;

public class JoystickTest : MonoBehaviour
{
	public float speedX;
	public float speedY;
	
	public void Update()
	{
		Vector3 pos = Camera.main.transform.localPosition;
		float x = Input.GetAxis("Horizontal");
		float y = Input.GetAxis("Vertical");
		// For example, a held axis of 1 with speedX 2 moves the camera 2 units per second.
		pos.x += x * Time.deltaTime * this.speedX;
		pos.y += y * Time.deltaTime * this.speedY;
		Camera.main.transform.localPosition = pos;

		if (Input.GetButtonDown("JoystickButton1")) Debug.Log("JoystickButton1");
		if (Input.GetButtonDown("JoystickButton2")) Debug.Log("JoystickButton2");
		if (Input.GetButtonDown("JoystickButton3")) Debug.Log("JoystickButton3");
		if (Input.GetButtonDown("JoystickButton4")) Debug.Log("JoystickButton4");
	}
}
