using UnityEngine;

/// <summary>
/// One placed camera setting of the scene's CameraRig: the camera stands at this transform's
/// position, looks along its rotation and uses fieldOfView. The rig finds it by its GameObject name
/// (CameraRig.controls). weight (0..1) is how much of this setting the rig mixes into the camera
/// each frame; CameraRig.Blend moves it over time, and scripts may also set it outright.
/// </summary>
public class CameraControl : MonoBehaviour
{
	public float fieldOfView = 60.0f;
	public float weight = 0.0f;
}
