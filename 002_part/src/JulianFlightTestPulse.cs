/*
 * Keeps this object just above the ground under the flier and scrolls the pulse texture's vertical
 * offset over time, shifted by phase.
 */
using UnityEngine;

public class JulianFlightTestPulse : MonoBehaviour 
{
	public Transform julian;
	public Transform pulse;
	public float timeScale;
	public float phase;

	public void Update () 
	{
		var position = this.julian.position;
		position.y = 0.01f;
		this.transform.position = position;

		this.pulse.renderer.material.mainTextureOffset = new Vector2(0, Time.time * (-this.timeScale * 5.0f) / (Mathf.PI*2) - this.phase);
	}
}
