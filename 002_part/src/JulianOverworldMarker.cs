/*
 * Target marker that fades out at 2 per second while hidden and back in at 10. It scales with the
 * bird's orbitRadius times scaleFactor, spins at -10 degrees per second about Y, and feeds
 * intensity to the line material's _Albedo.
 */
using UnityEngine;

public class JulianOverworldMarker : MonoBehaviour
{
  public JulianOverworldBird julian;
  public float scaleFactor;
  
  public Transform lines;
  
  [HideInInspector]
  public float intensity;
  
  [HideInInspector]
  public bool hidden = false;
  
	public void Update ()
	{
	  intensity = Mathf.MoveTowards( intensity, hidden ? 0 : 1, Time.deltaTime * ( hidden ? 2f : 10f ) );
	  
	  transform.localScale = Vector3.one * julian.orbitRadius * scaleFactor;
	  transform.localEulerAngles = new Vector3( 0, -Time.time * 10, 0 );
	  
	  lines.renderer.material.SetFloat( "_Albedo", intensity );
	}
}
