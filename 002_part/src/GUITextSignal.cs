/*
 * Each late update, sets local x from a two-sample noise scaled by 0.001, keeping y and z.
 */
using UnityEngine;

public class GUITextSignal : MonoBehaviour 
{
	protected Noise1 noise;

	public void Start()
	{
		noise = new Noise1(2);
		noise.samples[0] = 0.0f;
		noise.samples[1] = 1.0f;
	}

	public void LateUpdate()
	{
		Vector3 p = transform.localPosition;
		p.x = noise.Linear(Time.time*16.0f)*0.001f;
		transform.localPosition = p;
	}
}
