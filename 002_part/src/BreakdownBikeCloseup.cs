/*
 * Animates the motorcycle close-up. It spins the wheel blur and drifts the bike along z with
 * noise, tying engine and road pitch to that drift. It also turns a glare toward the camera and
 * measures root's speed into public fields.
 */
using UnityEngine;

public class BreakdownBikeCloseup : MonoBehaviour {
	public float spokeBlurSpeed;
	public Transform blurFrontWheel;
	public Transform blurBackWheel;
	public Transform blurSidecarWheel;
	public Transform glare;
	public Transform currentCamera;
	public Transform root;

	[HideInInspector] public Vector3 strafeVelocity;
	[HideInInspector] public float basePitch;
	[HideInInspector] public float strafePitchBend;
	
	protected Noise1 noise;
	protected float spokeTime;
	protected Motorcycle mc;
	protected Vector3 lastRootPosition;
	protected Vector3 rootPositionVelocity;
	
	public void Start () {
		noise = new Noise1(64);
		mc = GetComponent<Motorcycle>();
		lastRootPosition = root.localPosition;
	}
	
	public void LateUpdate () {
		mc.blurAmount = 1;
		// Mathf.Lerp clamps, so the spoke rate stays between 0.25 and 2 times spokeBlurSpeed.
		spokeTime += Time.deltaTime*spokeBlurSpeed*Mathf.Lerp(0.25f, 2, noise.Cosine(Time.time*0.005f));
		var angles = new Vector3(0, -spokeTime, 0);
		blurFrontWheel.localEulerAngles = angles;
		blurBackWheel.localEulerAngles = angles;
		blurSidecarWheel.localEulerAngles = angles;
		
		var pos = transform.localPosition;
		pos.z = noise.Cubic(Time.time*0.005f)*2-1;
		transform.localPosition = pos;
		
		// basePitch maps z from -1..1 to 1..0. Audio pitch runs from 1.05 at z -1 to 0.95 at z 1.
		basePitch = 1-(pos.z*0.5f+0.5f);
		AudioEventManager.main.SetPitch("motorcycle", 1f-pos.z*0.05f);
		AudioEventManager.main.SetPitch("road-noise", 1f-pos.z*0.05f);
		
		var at = currentCamera.position;
		at.y = root.position.y;
		glare.position = root.position;
		glare.LookAt(at);
		
		var f = currentCamera.forward;
		f.y = 0;
		// If the camera looks straight down, Normalize leaves a zero vector and dot comes out as
		// 0.5.
		f.Normalize();
		
		var f2 = Vector3.forward;
		
		var dot = Vector3.Dot(f, f2)*0.5f+0.5f;
		glare.renderer.material.SetFloat("_Albedo", Lerp.Linear(1, 0, dot, 0, 0.1f));
		
		strafeVelocity = (lastRootPosition-root.localPosition)/Time.deltaTime;
		// A root moving 0.1 units per second gives a bend of 0.5.
		strafePitchBend = strafeVelocity.magnitude/0.2f;

		lastRootPosition = root.localPosition;
	}
}
