/*
 * Eases field of view and focus height by how far the camera actor is into negative z, and drifts
 * the rig after the actor for parallax.
 */
using UnityEngine;

public class MuseumParkingCameraRig : MonoBehaviour
{
	public Transform focus;
	
	protected CameraActor actor;
	
	protected Vector3 positionVelocity;
	protected float entranceTime;
	protected float entranceTimeVelocity;
	
	public void Start()
	{
		actor = GetComponentInChildren<CameraActor>();
	}
	
	public void Update()
	{
		// Track
		entranceTime = Mathf.SmoothDamp(entranceTime, Mathf.Clamp01(-(actor.transform.position.z / 10f)), ref entranceTimeVelocity, 2f);
		// entranceTime eases over about 2 s toward clamp01(-z/10): z = -5 gives 0.5, so field of
		// view 7 and focus height 3.
		CameraRig.main.controls["Default"].fieldOfView = Mathf.Lerp(6f, 8f, entranceTime);
		focus.localPosition = new Vector3(0f, Mathf.Lerp(1f, 5f, entranceTime), 0f);
		
		// Parallax
		transform.position = Vector3.SmoothDamp(transform.position, new Vector3(actor.transform.position.x / 5f, 0, actor.transform.position.z / 3f), ref positionVelocity, .4f);
	}
}
