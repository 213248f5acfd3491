/*
 * Each LateUpdate puts the sky at the main camera's position, after Update-time camera moves, and
 * turns the yaw and moon pivots by accumulated time times their speeds.
 */
using UnityEngine;

public class BarSky : MonoBehaviour {
	
	public static BarSky main;
	
	public Transform yaw;
	public Transform moon;
	
	public float scale = 1.0f;
	public float yawSpeed = 1.0f;
	public float moonSpeed;
	
	[HideInInspector]
	public float time;
	
	public void Awake() {
		if (!main)
			main = this;
	}
	
	public void LateUpdate() {
		time += Time.deltaTime;
		
		transform.localScale = Vector3.one*scale;
		transform.position = Camera.main.transform.position;
		yaw.transform.localEulerAngles = new Vector3(0, 0, time*yawSpeed);
		moon.transform.localEulerAngles = new Vector3(time*moonSpeed, 0, 0);
	}
}
