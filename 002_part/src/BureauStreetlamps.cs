/*
 * Makes streetlights flicker and brightens their glow as the lighting blend falls. Each light's
 * coroutine re-pulses it every phase seconds. A pulse starts a 32 Hz flicker that slows and fades
 * as its timeScale decays.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BureauStreetlight {

	public Transform light;
	public Transform glow;
	public float phase;

	protected float time;
	protected float timeScale;
	
	public void Update (float amplitude) {
		// timeScale decays from 1 to 0 over 10 s. Cubing it into the time step slows the flicker
		// sharply as it decays.
		timeScale = Mathf.MoveTowards(timeScale, 0.0f, Time.deltaTime * 0.1f);
		time += Time.deltaTime * timeScale * timeScale * timeScale;
		float flicker = Mathf.Cos(time * Mathf.PI * 2.0f * 32.0f) * 0.5f + 0.5f;
		// The cosine is mapped to 0..1, and the dip depth is 30% × timeScale. Right after a pulse
		// the brightness swings between 1 and 0.7.
		flicker = 1.0f - flicker * timeScale * 0.3f;
		amplitude *= flicker;
		glow.renderer.material.SetFloat("_Albedo", amplitude);
		light.renderer.material.SetFloat("_Albedo", Mathf.Lerp(0.2f, 1.0f, amplitude));
		light.renderer.material.SetFloat("_Alpha", Mathf.Lerp(0.8f, 1.0f, amplitude));
	}
	
	public void Pulse () {
		timeScale = 1.0f;
	}
	
}

public class BureauStreetlamps : MonoBehaviour {

	public BureauLighting lighting;
	public BureauStreetlight[] lights;
	public Transform lines;

	public void Start () {
		foreach ( BureauStreetlight light in lights ) {
			StartCoroutine(Pulse(light));
		}
	}

	public void Update () {
		// A blend of 0 gives full amplitude; a blend of 1 leaves the lines at albedo 0.3.
		float amplitude = 1 - lighting.blend;
		lines.renderer.material.SetFloat("_Albedo", Mathf.Lerp(0.3f, 1.0f, amplitude));
		foreach ( BureauStreetlight light in lights ) {
			light.Update(amplitude);
		}
	}
	
	/// <summary>
	/// Loops forever while the component runs. A phase of 0 would re-pulse the light on every
	/// frame.
	/// </summary>
	public IEnumerator Pulse (BureauStreetlight light) {
		while ( true ) {
			light.Pulse();
			yield return new WaitForSeconds(light.phase);
		}
	}

}
