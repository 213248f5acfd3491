/*
 * Moves the museum camera rig instantly. SnapTo places the marker and the pivot children at a
 * transform, then calls each dependent component so it settles now instead of easing over frames.
 * SetLower and SetUpper snap the elevator, place the child Elevator at a fixed height and set the
 * rig's "Top" control weight to 0 or 1. MuseumConsoleShortcuts.JumpToTransform calls one of these
 * setters and then SnapTo.
 */
using UnityEngine;

public class MuseumCameraRig : MonoBehaviour
{
	public static MuseumCameraRig main;
	
	protected CameraRig rig;

	public void Awake()
	{
		if(!main) {
			main = this;
		}
		
		// SetLower and SetUpper use rig, so a CameraRig must be on this object.
		rig = GetComponent<CameraRig>();
	}
	
	public void SnapTo(Transform t)
	{
		Marker.main.transform.position = t.position;
		
		transform.Find("PlayerPivot").position = t.position;
		// Update is called directly so the clamp applies in this call rather than on the next
		// frame.
		transform.Find("PlayerPivot").GetComponent<MuseumRadialClamp>().Update();
		
		transform.Find("ActorPivot").position = t.position;
		transform.Find("ActorPivot").GetComponent<CameraActor>().SnapToTarget();
		
		transform.Find("ActorPivotTop").position = t.position;
		transform.Find("ActorPivotTop").GetComponent<CameraActor>().SnapToTarget();
		
		transform.Find("MuseumCameraPivot").GetComponent<MuseumCameraPivot>().Update();
		transform.Find("MuseumCameraPivotTop").GetComponent<MuseumCameraPivot>().Update();
		
		// The elevation snap comes last, after both camera pivots have been turned.
		transform.Find("MuseumCameraPivot/Central/Elevation").GetComponent<MuseumCameraElevation>().SnapToTarget();
	}
	
	public void SetLower()
	{
		MuseumElevator.main.SnapToLower();
		
		Vector3 p = transform.Find("Elevator").transform.position;
		// SetLower places Elevator at world height 35 and SetUpper at 10.
		p.y = 35;
		transform.Find("Elevator").transform.position = p;
		
		rig.controls["Top"].weight = 0.0f;
	}
	
	public void SetUpper()
	{
		MuseumElevator.main.SnapToUpper();
		
		Vector3 p = transform.Find("Elevator").transform.position;
		p.y = 10;
		transform.Find("Elevator").transform.position = p;
		
		rig.controls["Top"].weight = 1.0f;
	}
}
