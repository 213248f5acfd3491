/*
 * Keeps the dialog at the sightline, facing the same way, and tilts its text and fill by a scaled
 * view pitch. The fill is also rolled by the target's bearing relative to the view's yaw, and
 * scaled by a fixed distance.
 */
using UnityEngine;

public class RiftTestDialog : MonoBehaviour {
	public Transform target;
	public Transform text;
	public Transform fill;
	public float fillDistance;
	
	public float fillPitchScale;
	public float fillPitchBias;

	public void LateUpdate() {
		transform.position = RiftSightline.main.transform.position;
		transform.forward = RiftSightline.main.transform.forward;
		
		var pitch = RiftSightline.main.transform.localEulerAngles.x;
		// Maps 0–360 to a signed pitch, e.g. 350 becomes -10.
		if (pitch > 180.0f) {
			pitch -= 360.0f;
		}
		
		// E.g. pitch -10, scale 2 and bias 30 give -20 + 30 - 90 = -80 degrees.
		var flip = pitch * fillPitchScale + fillPitchBias - 90.0f;

		var direction = (RiftSightline.main.transform.position - target.transform.position).normalized;
		var rotation = Quaternion.LookRotation(direction);

		// Yaw of the direction from target to viewer minus the view's yaw; the 180 subtracted
		// below turns it toward the target.
		var angle = -RiftSightline.main.transform.localEulerAngles.y + rotation.eulerAngles.y;
		
		text.localEulerAngles = new Vector3(flip, 0, 0);
		fill.localEulerAngles = new Vector3(flip, 0, angle - 180);
		fill.localScale = Vector3.one * fillDistance;
	}
}
