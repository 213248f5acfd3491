/*
 * Scrolls the texture diagonally at timescale per second and pulses the alpha cutoff between
 * minCutoff and maxCutoff. The glow's _Albedo follows the main _Albedo, scaled between full and
 * half strength.
 */
using UnityEngine;

public class DemoVisage : MonoBehaviour
{
	public Transform glow;
	public float timescale = 1;
	public float maxCutoff = 0.55f;
	public float minCutoff = 0.30f;
	
	public void Start ()
	{
		renderer.material.SetFloat("_Albedo", 0);
		glow.renderer.material.SetFloat("_Albedo", 0);
	}
	
	public void Update ()
	{
		// s runs from 0 to 1: it is 1 at time 0 and 0 at time pi.
		float s = (Mathf.Cos(Time.time) * 0.5f) + 0.5f;
	
		renderer.material.mainTextureOffset = new Vector2(
			Time.time * timescale,
			Time.time * timescale
		);
		
		renderer.material.SetFloat("_Cutoff", Mathf.Lerp(minCutoff, maxCutoff, s));
		
		float a = renderer.material.GetFloat("_Albedo");
		
		glow.renderer.material.SetFloat("_Albedo", a * Mathf.Lerp(1, 0.5f, s));
	}
}
