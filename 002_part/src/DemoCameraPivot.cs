/*
 * Each frame, damps the pivot's forward vector toward the direction to target, then picks the
 * dialog focal point, using the cyoa one while cyoaActor is current.
 */
using UnityEngine;

// Swivel a camera pivot towards the target with some dampening
public class DemoCameraPivot : MonoBehaviour
{
	public Transform target;
	public Transform dialogFocalPoint;
	
	public Actor cyoaActor;
	public Transform cyoaDialogFocalPoint;
	
	public float smoothing = 1;
	public float maxSpeed = 1;
	
	protected Vector3 forwardDamped;
	protected Vector3 forwardVelocity;
	
	public void LateUpdate ()
	{
		Vector3 definition = (target.position - transform.position).normalized;
		
		forwardDamped = Vector3.SmoothDamp(
			forwardDamped,
			definition,
			ref forwardVelocity,
			smoothing,
			maxSpeed
		);
		
		transform.forward = forwardDamped;
		
		// Once the damped direction is within 0.01 degrees and nearly still, it snaps to the exact
		// direction and the velocity is zeroed, so leftover drift stops.
		if (forwardVelocity.magnitude < 0.01f && Vector3.Angle(definition, transform.forward) < 0.01f)
		{
			forwardVelocity = Vector3.zero;
			forwardDamped = definition;
		}
		
		if (Actor.current == cyoaActor)
			DialogManager.SetFocalPoint(cyoaDialogFocalPoint.position);
		else
			DialogManager.SetFocalPoint(dialogFocalPoint.position);
	}
}
