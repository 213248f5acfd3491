/*
 * Advances a private tree-animation clock at between a quarter of real time and full real time,
 * with the rate varied by noise, and publishes it as the global _ForestTreesTime shader value.
 */
using UnityEngine;

public class ForestTrees : MonoBehaviour 
{
	public float timeScale;
	[HideInInspector]
	public float time;

	protected Noise1 noise;
	
	public void Start()
	{
		noise = new Noise1(32);
	}
	
	public void Update()
	{
		float ns = noise.Cosine(Time.time * timeScale);
		
		// Mathf.Lerp clamps its blend factor, so the clock's rate stays between 0.25 and 1.
		time += Time.deltaTime * Mathf.Lerp(0.25f, 1f, ns);
		
		Shader.SetGlobalFloat("_ForestTreesTime", time);
	}
}
