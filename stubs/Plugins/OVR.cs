// Stand-in for the VR headset SDK's scripts that the game calls (OVRDevice, OVRCameraController). There is no
// headset here: the device reports no orientation of its own, and the camera controller makes its transform
// follow the transform it is told to follow, as the SDK's camera rig follows the headset.
using UnityEngine;

public static class OVRDevice
{
	/// <summary>No headset is attached, so there is no sensor orientation to reset.</summary>
	public static void ResetOrientation(int sensor)
	{
	}
}

public class OVRCameraController : MonoBehaviour
{
	public Transform FollowOrientation;

	void LateUpdate()
	{
		if (FollowOrientation != null)
			transform.rotation = FollowOrientation.rotation;
	}
}
