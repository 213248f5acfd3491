/*
 * Keeps the pulse just above the ground under julian and scrolls its texture with the same rate
 * formula the sounds code uses for flap timing, shifted by phase.
 */
using UnityEngine;

public class JulianOverworldPulse : MonoBehaviour
{
	public Transform julian;
	public Transform pulse;
	public float timeScale;
	public float phase;
	
	public void Update ()
	{
	  Vector3 p = julian.position;
	  p.y = 0.01f;
	  
	  transform.position = p;
	  
	  pulse.renderer.material.mainTextureOffset = new Vector2( 0, Time.time * -timeScale * 5f / Mathf.PI / 2f - phase );
	}
}
