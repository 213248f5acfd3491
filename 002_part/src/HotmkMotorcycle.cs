/*
 * Jitters the body along local z from noise and turns the parent 180 degrees whenever the player's
 * z is negative.
 */
using UnityEngine;

public class HotmkMotorcycle : MonoBehaviour
{
	public Transform body;
	protected Noise1 noise1;

	public void Start()
	{
		noise1 = new Noise1(2);
		noise1.samples[0] = 0f;
		noise1.samples[1] = 1f;
	}

	public void Update()
	{
		// Noise 0 maps to -0.01 and noise 1 maps to 0.01.
		float left = (noise1.Linear(Time.time * 8f) * 2f - 1f) * 0.01f;
		
		body.localPosition = new Vector3(0f, 0f, left);

		transform.parent.localEulerAngles = new Vector3(270f, 0f, HotmkCamera.main.player.transform.position.z < 0f ? 180 : 0);
	}
}
