/*
 * Scales a marker with the flier's orbit radius, spins it at 10 degrees per second, and fades its
 * lines' _Albedo between 0 and 1.
 */
using UnityEngine;

public class JulianFlightTestMarker : MonoBehaviour 
{
	public JulianFlightTest julian;
	public float scaleFactor;
	public Transform lines;

	[HideInInspector] public float intensity;
	[HideInInspector] public bool hidden;

	public void Update () 
	{
		// Fades out in half a second when hidden and back in over a tenth of a second.
		this.intensity = Mathf.MoveTowards(this.intensity, this.hidden ? 0 : 1, Time.deltaTime * (this.hidden ? 2 : 10));

		this.transform.localScale = Vector3.one * julian.orbitRadius * this.scaleFactor;
		this.transform.localEulerAngles = new Vector3(0, -Time.time*10, 0);

		this.lines.renderer.material.SetFloat("_Albedo", this.intensity);
	}
}
