/*
 * Spins this pivot around Y each frame, bobs julian with the flap clip's phase and mirrors its
 * heading and bank by direction. Direction flips once the pivot has come within 20° of facing the
 * camera and then swung past 120°. On each flip, payloadIndex advances cyclically, all payloads
 * are hidden and the new one is shown only when the camera's side along world X matches the new
 * direction.
 */
using UnityEngine;

public class MuseumJulianCircling : MonoBehaviour {
	public float speed = 1f;
	public float bob = 2f;
	public float flapSpeed = 1f;
	public Transform cameraPivot;
	public Transform julian;
	public Transform[] payloads;

	[HideInInspector]
	public int direction = 1;
	[HideInInspector]
	public float lift;
	[HideInInspector]
	public int payloadIndex;

	protected AnimationState flap;
	protected bool changeDirection;
	protected float bank;

	/// <summary>
	/// True while the pivot's forward is within 90° of the reversed camera forward.
	/// </summary>
	public bool julianInView {
		get {
			return Vector3.Angle(transform.forward, -(cameraPivot.forward)) < 90f;
		}
	}

	public void Start() {
		flap = julian.animation["JulianFlightFlap"];
		flap.normalizedSpeed = flapSpeed;
		bank = julian.transform.localEulerAngles.z;

		foreach(Transform t in payloads)
			t.gameObject.SetActive(false);
	}

	public void LateUpdate() {
		flap.normalizedSpeed = flapSpeed;
		// The phase is shifted by an eighth of a cycle; e.g. normalizedTime 0 gives -sin(-π/4) ≈
		// 0.707.
		lift = -Mathf.Sin(flap.normalizedTime * Mathf.PI * 2f - (Mathf.PI/4f)); // -1 to 1
		
		Vector3 euler = transform.localEulerAngles;
		euler.y += Time.deltaTime * speed * direction;
		transform.localEulerAngles = euler;
		
		euler = julian.localPosition;
		euler.y = lift * bob;
		julian.localPosition = euler;
		
		euler = julian.localEulerAngles;
		euler.y = direction > 0 ? 0 : 180;
		euler.z = bank * direction;
		julian.localEulerAngles = euler;

		// Arming under 20° and flipping over 120° only while armed makes each pass flip once
		// instead of every frame.
		if(Vector3.Angle(transform.forward, -(cameraPivot.forward)) < 20f)
			changeDirection = true;

		if(Vector3.Angle(transform.forward, -(cameraPivot.forward)) > 120f && changeDirection) {
			direction *= -1;
			changeDirection = false;
			// payloads must not be empty, since an integer modulo by zero throws.
			payloadIndex = (payloadIndex + 1) % payloads.Length;

			foreach(Transform t in payloads)
				t.gameObject.SetActive(false);

			// The sign tells which side along world X the reversed camera forward points.
			float d = Vector3.Dot(Vector3.right, -(cameraPivot.forward));
			if(d < 0 && direction > 0) {
				payloads[payloadIndex].gameObject.SetActive(true);
			} else if(d > 0 && direction < 0) {
				payloads[payloadIndex].gameObject.SetActive(true);
			}
		}
	}
}
