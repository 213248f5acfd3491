/*
 * Fades a dwelling's materials between off and lit as the Player-tagged collider enters and leaves
 * its trigger. The trigger events set intensityTarget to 1 or 0. Update moves intensity toward
 * that target, quickly on the way up and slowly on the way down, and writes it, its complement or
 * a dimmed blend to each object group, toggling objects at zero. The named lights events switch
 * emitObjects fully on or off, apart from intensity.
 */
using UnityEngine;

public class MuseumLowerDwelling : MonoBehaviour {
	public Transform[] emitObjects;
	public Transform[] lightObjects;
	public Transform[] dimmedObjects;
	public Transform[] blackoutObjects;
	public Transform[] fadeoutObjects;
	public Transform[] fadeinObjects;
	public Transform[] blends;
	
	public string lightsOnEvent;
	public string lightsOffEvent;
	
	public float dimFactor = 0.1f;
	
	[HideInInspector]
	public float intensity;
	[HideInInspector]
	public float intensityTarget;
	
	public void Start() {
		foreach(Transform t in emitObjects) {
			t.renderer.material.SetFloat("_Albedo", 0);
			t.gameObject.SetActive(false);
		}
		
		// An event name left empty registers no listener.
		if(lightsOnEvent.Length > 0)
			EventManager.AddEventListener(lightsOnEvent, OnLightsOn);
		
		if(!string.IsNullOrEmpty(lightsOffEvent))
			EventManager.AddEventListener(lightsOffEvent, OnLightsOff);
	}

	public void Update() {
		// At 5 per second rising and 0.3 falling, 0→1 takes 0.2 s and 1→0 about 3.3 s.
		float rate = intensityTarget > 0 ? 5f : 0.3f;
		intensity = Mathf.MoveTowards(intensity, intensityTarget, Time.deltaTime * rate);
		
		foreach(Transform t in lightObjects) {
			t.renderer.material.SetFloat("_Albedo", intensity);
			// These objects are active only while intensity is above 0; MoveTowards reaches
			// exactly 0, so the equality test holds.
			if(intensity == 0 && t.gameObject.activeSelf)
				t.gameObject.SetActive(false);
			else if(intensity > 0 && !t.gameObject.activeSelf)
				t.gameObject.SetActive(true);
		}
		
		foreach(Transform t in dimmedObjects) {
			// Runs from dimFactor at intensity 0 to 1 at full, e.g. 0.5 with dimFactor 0.1 gives
			// 0.55.
			t.renderer.material.SetFloat("_Albedo", Mathf.Lerp(dimFactor, 1.0f, intensity));
		}
		
		foreach(Transform t in blackoutObjects) {
			t.renderer.material.SetFloat("_Albedo", intensity);
		}
		
		foreach(Transform t in fadeoutObjects) {
			t.renderer.material.SetFloat("_Alpha", 1.0f - intensity);
			// The reverse of lightObjects: these are active only at exactly 0 and are turned off
			// as soon as intensity rises.
			if(intensity == 0 && !t.gameObject.activeSelf)
				t.gameObject.SetActive(true);
			else if(intensity > 0 && t.gameObject.activeSelf)
				t.gameObject.SetActive(false);
		}
		
		foreach(Transform t in fadeinObjects) {
			t.renderer.material.SetFloat("_Alpha", intensity);
			if(intensity == 0 && t.gameObject.activeSelf)
				t.gameObject.SetActive(false);
			else if(intensity > 0 && !t.gameObject.activeSelf)
				t.gameObject.SetActive(true);
		}
		
		foreach(Transform t in blends) {
			t.renderer.material.SetFloat("_Blend", intensity);
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			intensityTarget = 1f;
		}
	}
	
	public void OnTriggerExit(Collider other) {
		if(other.tag == "Player") {
			intensityTarget = 0;
		}
	}
	
	public void OnLightsOn() {
		foreach(Transform t in emitObjects) {
			t.renderer.material.SetFloat("_Albedo", 1);
			t.gameObject.SetActive(true);
		}
	}
	
	public void OnLightsOff() {
		foreach(Transform t in emitObjects) {
			t.renderer.material.SetFloat("_Albedo", 0);
			t.gameObject.SetActive(false);
		}
	}
}
