/*
 * Turns a seated desk worker toward a watch target, limited to a yaw range around the facing it
 * had at Start and smoothed over time. Watch and Unwatch switch the target after a random delay of
 * 0.1 to 3 s and keep the point-of-interest component in step.
 */
using UnityEngine;

public class BureauSittingWorker : BureauWorker {

	public Transform defaultTarget;
	public Transform watchTarget;
	public float watchTurnAngle = 45.0f;
	[HideInInspector]
	public bool isWatching;

	protected CharacterPointOfInterest poi;
	/// <summary>
	/// True while a delayed target switch is pending. Watch or Unwatch calls made during that time
	/// are ignored.
	/// </summary>
	protected bool watchDispatched = false;
	protected Vector3 initialForward;
	protected Vector3 initialRight;
	protected float dampedAngle;
	protected float angleVelocity;
	
	#region MonoBehaviour
	
	public virtual void Start () {
		watchTarget = defaultTarget;
		poi = GetComponent< CharacterPointOfInterest >();
		poi.poi = defaultTarget;
		animation.Play("DeskWorkerWait");
		// A random start offset keeps several workers' idle loops out of step with each other.
		animation["DeskWorkerWait"].normalizedTime = Random.value;
		initialForward = transform.forward;
		initialRight = transform.right;
	}
	
	public virtual void LateUpdate () {
		// Watch.
		transform.LookAt(watchTarget);
		Vector3 v = transform.forward;
		v.y = 0;
		v.Normalize();
		// Vector3.Angle is unsigned, so the dot product with the initial right vector gives the
		// side. Example: a target 60° to the left yields 45 after clamping, with sign -1, so the
		// damped goal is -45.
		float sign = Vector3.Dot(v, initialRight) < 0 ? -1 : 1;
		float angle = Mathf.Clamp(Vector3.Angle(v, initialForward), -watchTurnAngle, watchTurnAngle);
		dampedAngle = Mathf.SmoothDamp(dampedAngle, angle * sign, ref angleVelocity, 1.0f);
		// The facing is rebuilt from initialForward every frame, so the LookAt above only serves
		// as a measurement.
		transform.forward = Quaternion.Euler(new Vector3(0, dampedAngle, 0)) * initialForward;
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
				watchTarget = defaultTarget;
				poi.poi = defaultTarget;
				isWatching = false;
				watchDispatched = false;
			}, Random.Range(0.1f, 3.0f)));
		}
	}
	
	#endregion
	
}
