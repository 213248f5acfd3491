/*
 * Pitches a standing worker's torso toward a watch target, clamped to ±watchTurnAngle and smoothed
 * over 1 s. When not watching, the torso's current angle is damped toward itself. Watch and
 * Unwatch switch the target after a random delay of 0.1 to 3 s, guarded by watchDispatched.
 */
using UnityEngine;

public class BureauStandingWorker : BureauWorker {

	public Transform defaultTarget;
	public Transform torso;
	public Transform watchTarget;
	public float watchTurnAngle = 45.0f;
	[HideInInspector]
	public bool isWatching;

	protected CharacterPointOfInterest poi;
	protected Vector3 turnEulers;
	protected Vector3 turnVelocity;
	protected bool watchDispatched = false;
	
	#region MonoBehaviour
	
	public virtual void Start () {
		poi = GetComponent< CharacterPointOfInterest >();
		poi.poi = defaultTarget;
		animation["StandingWorkerIdle"].normalizedTime = Random.value;
	}
	
	public virtual void LateUpdate () {
		// Watch.
		Vector3 euler = torso.localEulerAngles;
		if ( isWatching ) {
			torso.LookAt(watchTarget.position);
			euler.x = torso.localEulerAngles.x;
			// localEulerAngles reports values from 0 to 360, so values above 180 are made negative
			// before clamping. Example: 350 becomes -10, and 200 becomes -160, which is then
			// clamped to -45.
			if ( euler.x > 180 ) {
				euler.x = -(360 - euler.x);
			}
			euler.x = Mathf.Clamp(euler.x, -watchTurnAngle, watchTurnAngle);
		} else if ( euler.x > 180 ) {
			euler.x -= 360;
		}
			
		turnEulers = Vector3.SmoothDamp(turnEulers, euler, ref turnVelocity, 1.0f);
		torso.localEulerAngles = turnEulers;
	}
	
	#endregion
	#region PublicMethods
	
	public override void Watch (Transform t) {
		if ( !watchDispatched ) {
			watchDispatched = true;
			StartCoroutine(TimeUtils.Delay(delegate {
				watchTarget = t;
				poi.poi = t;
				isWatching = true;
				watchDispatched = false;
			}, Random.Range(0.1f, 3.0f)));
		}
	}
	
	public override void Unwatch () {
		if ( isWatching && !watchDispatched ) {
			watchDispatched = true;
			StartCoroutine(TimeUtils.Delay(delegate {
				// LateUpdate reads watchTarget only while isWatching is true, and both are cleared
				// together here.
				watchTarget = null;
				poi.poi = defaultTarget;
				isWatching = false;
				watchDispatched = false;
			}, Random.Range(0.1f, 3.0f)));
		}
	}
	
	#endregion
	
}
