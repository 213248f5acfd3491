/*
 * Blinks _Emit at rate cycles per second; multiplying by 100 before clamping gives near-square
 * edges.
 */
using UnityEngine;

public class XanaduPdpLight : MonoBehaviour
{
	public float rate;
	public float baseEmit;

	public void Update()
	{
		float v = Mathf.Clamp01(Mathf.Sin(Time.time * rate * 3.1415f * 2) * 100);
		renderer.material.SetFloat("_Emit", baseEmit * v);
	}
}
