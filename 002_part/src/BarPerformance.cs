/*
 * Cross-fades the dancer's animation clips and moves the performers out of place whenever
 * BarStaging.main.lightTime is 0.5 or below. Start zeroes every clip's weight except the idle
 * clip. Update moves a blend factor from 0 to 1 and splits weight between the previous clip and
 * the active one. SetJunebugDance starts a new blend only after the current one has finished.
 */
using UnityEngine;

public class BarPerformance : MonoBehaviour {
	
	public static BarPerformance main;
	
	public Animation junebug;
	public Animation johnny;
	
	public float tunedSpeed = 1.0f;
	
	protected AnimationState lastJunebugAnim;
	protected AnimationState activeJunebugAnim;
	protected float junebugBlendTime = 0.0f;
	protected string lastAnimName;
	
	private void Awake() {
		if (!main)
			main = this;
	}
	
	public void Start() {
		
		// Set up Junebug dancing
		foreach (AnimationState animState in junebug) {
			animState.enabled = true;
			animState.weight = 0.0f;
			animState.speed = tunedSpeed;
		}
		
		lastJunebugAnim = activeJunebugAnim = junebug["JunebugDanceIdle1"];
		activeJunebugAnim.weight = 1.0f;
		lastAnimName = "Idle1";
	}
	
	public void Update() {
		_Debug();
		
		// Turn characters on/off
		bool shouldEnable = BarStaging.main.lightTime > 0.5f;
		Vector3 pos = transform.position;
		// The rig is moved to y = -100 rather than disabled, so this Update keeps running.
		pos.y = shouldEnable ? 0 : -100;
		transform.position = pos;
		
		// Update dancing
		junebugBlendTime = Mathf.MoveTowards(junebugBlendTime, 1.0f, Time.deltaTime * 0.5f);
		float t = Lerp.EaseInOut(0.0f, 1.0f, junebugBlendTime);
		lastJunebugAnim.weight = 1.0f - t;
		activeJunebugAnim.weight = t;
	}
	
	public void SyncJunebugDances() {
		foreach (AnimationState animState in junebug) {
			animState.normalizedTime = 0.0f;
		}
	}

	public void SetJunebugDance(string name, float time = -1) {
		
		if (name == lastAnimName)
			return;
		
		// A request made during a blend is dropped, not queued, and lastAnimName is left
		// unchanged.
		if (junebugBlendTime == 1.0f) {
			lastJunebugAnim = activeJunebugAnim;
			activeJunebugAnim = junebug["JunebugDance" + name];
			if (time > -1) {
				activeJunebugAnim.normalizedTime = time;
			}
			junebugBlendTime = 0.0f;
			lastAnimName = name;
		}
	}
	
	public void _Debug() {
	}
	
}
