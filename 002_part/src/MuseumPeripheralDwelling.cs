/*
 * Sets each part's _Albedo to the average intensity of the nearby dwellings times intensityFactor,
 * with no value below minIntensity.
 */
using UnityEngine;

public class MuseumPeripheralDwelling : MonoBehaviour {
	public Transform[] parts;
	public MuseumLowerDwelling[] nearby;
	public float intensityFactor;
	public float minIntensity;

	public void Update() {
		float intensity = 0;
		
		foreach(MuseumLowerDwelling mld in nearby) {
			intensity += mld.intensity;
		}
		// E.g. intensities 1 and 0 with factor 0.5 average to 0.5, which becomes 0.25, kept if
		// minIntensity is 0.1.
		intensity /= nearby.Length;
		intensity *= intensityFactor;
		intensity = Mathf.Clamp(intensity, minIntensity, float.PositiveInfinity);
		
		foreach(Transform t in parts) {
			t.renderer.material.SetFloat("_Albedo", intensity);
		}
	}
}
