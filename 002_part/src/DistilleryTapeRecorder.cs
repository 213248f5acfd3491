/*
 * Keeps the tape recorder a free physics body while no driver is on the shuttle, and a kinematic
 * child of the shuttle while one is mounted, switching on the shuttle driver events. Each
 * LateUpdate the constraint follows the shoulder's position and the body's rotation. The art's
 * emission also fades as the glitch's magnetism grows.
 */
using UnityEngine;

public class DistilleryTapeRecorder : MonoBehaviour {

	// Body
	public Transform body;
	public Transform shoulder;
	
	// Constraint for tape connector
	public Transform constraint;
	protected Vector3 constraintPositionVelocity;
	
	// Art
	public Transform art;
	public Transform geomBody;
	public Transform geomLines;
	
	// Effects
	public SkeletonGlitch glitch;
	
	public void Start () {
		EventManager.AddEventListener("shuttle-driver-mounted", OnShuttleDriverMounted);
		EventManager.AddEventListener("shuttle-driver-started-dismount", OnShuttleDriverStartedDismount);
		EventManager.AddEventListener("shuttle-driver-dismounted", OnShuttleDriverDismounted);
		EventManager.AddEventListener("shuttle-hard-reset", OnShuttleHardReset);
		
		// Wait a frame for mounting
		StartCoroutine(TimeUtils.DelayOneFrame(()=>{
			transform.parent = null;
			rigidbody.isKinematic = false;
		}));
	}
	
	public void LateUpdate () {
		// Train the constraint on the body
		constraint.position = shoulder.position;
		constraint.rotation = body.rotation;

		// Set the art material parameter
		float alpha = 1 - glitch.magnetism;
		// The falloff is squared, so a magnetism of 0.5 gives an emission of 0.25.
		alpha *= alpha;
		geomBody.renderer.material.SetFloat("_Emit", alpha);
		geomLines.renderer.material.SetFloat("_Emit", alpha);
	}
	
	public void OnShuttleDriverMounted () {
		// Velocities are zeroed before the body turns kinematic, so no leftover motion is kept
		// when it is released.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		rigidbody.isKinematic = true;
		transform.parent = DistilleryShuttle.main.transform;
	}
	
	public void OnShuttleDriverStartedDismount () {
		transform.parent = shoulder.parent;
	}
	
	public void OnShuttleDriverDismounted () {
		transform.parent = null;
		rigidbody.isKinematic = false;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
	
	public void OnShuttleHardReset () {
		// A hard reset runs mount, dismount start and dismount back to back. It ends detached,
		// non-kinematic and at rest.
		OnShuttleDriverMounted();
		OnShuttleDriverStartedDismount();
		OnShuttleDriverDismounted();
	}
}
