/*
 * Creates a light at runtime, then each late frame moves the lantern to its attachment. It drives
 * the light, the lamp's _Emit and the flare's _Albedo from one noise-flickered intensity, and
 * turns the flare along the line from the main camera to the light. Start must run before
 * LateUpdate, which uses the light Start creates.
 */
using UnityEngine;

public class CharacterLantern : MonoBehaviour {
	public Transform lamp;
	public Transform lampFlare;
	public Transform lampLines;
	public Transform attachment;
	
	public float range;
	public float intensity;
	public Color color;
	
	[HideInInspector]
	public GameObject lightObject;
	[HideInInspector]
	public Light lampLight;

	[HideInInspector]
	public CharacterJoint joint;
	protected Rigidbody rigidbodyAttachment;
	
	protected Noise1 noise;

	public void Start(){
		noise = new Noise1 (64);
		lightObject = new GameObject ("LampLight");
		lightObject.transform.parent = transform;
		lightObject.transform.localPosition = lampFlare.localPosition;
		lampLight = lightObject.AddComponent<Light>();
		joint = GetComponent<CharacterJoint> ();
	}

	public void LateUpdate() {
		gameObject.transform.position = attachment.position;
		float n = noise.Linear (Time.time * 0.1f);
		// Flicker subtracts a tenth of the noise sample; with intensity 2 and a sample of 0.5 the
		// light gets 1.95 and the lamp's _Emit gets 0.975.
		float i = intensity - n * 0.1f;
		lampLight.range = range;
		lampLight.color = color;
		lampLight.intensity = i;
		lamp.renderer.material.SetFloat("_Emit", i * 0.5f);
		lampFlare.renderer.material.SetFloat("_Albedo", i);
		lampFlare.localScale = new Vector3(1f, 1f, 1f) * range;
		lampFlare.forward = (lampLight.transform.position - Camera.main.transform.position).normalized;
	}
}
