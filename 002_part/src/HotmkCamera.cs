/*
 * Drives a camera rig from the player's position. Depth below zero becomes a 0..1 location that
 * pushes the camera back, pitches it down and widens the field of view. The rig's yaw either faces
 * world forward or back, or, while atTop is set, orbits toward the player. Start and SnapToPlayer
 * apply the pose instantly, while Update eases toward it every frame. Conversation events set a
 * closeup target that narrows the view, and atTop also switches the actor player tag and the orbit
 * hints.
 */
using UnityEngine;

public class HotmkCamera : MonoBehaviour {
	public static HotmkCamera main;
	
	/* SUBJECTS */
	public CharacterManager player;
	
	public Transform orbitTransform;
	public Transform cameraTransform;
	public Transform orbitImmediateTransform;
	public Transform tiltTransform;
	
	/* SETTINGS */
	public GameObject orbitHintLeft;
	public GameObject orbitHintRight;

	// Location-based camera movement
	public float panSmoothing;
	public float panMaxSpeed;
	
	// Orbiting around the Pseudo-Player
	public float orbitSmoothing;
	public float orbitMaxSpeed;
	
	// How slowly the orbit factor can change
	public float orbitFactorSmoothing;
	public float orbitFactorMaxSpeed;

	public float fovSmoothing;
	public float fovMaxSpeed;
	
	/* STATE VARS */
	// Whether or not the camera should orbit
	[HideInInspector]
	public bool atTop;
	
	[HideInInspector]
	public float normalizedLocation = 0;

	[HideInInspector]
	public Vector3 orbitForward;
	[HideInInspector]
	public float closeup;
	[HideInInspector]
	public float closeupTarget;

	protected float normalizedLocationVelocity;

	// Used internally.
	protected float orbitFactor;
	protected float orbitFactorVelocity;
	protected Vector3 orbitForwardVelocity;
	protected float fov;
	protected float fovVelocity;
	protected float closeupVelocity;

	/* STATE METHODS */

	public void Awake() {
		// The first instance to wake claims the static reference; later ones leave it unchanged.
		if(!main)
			main = this;
	}
	
	public void Start() {
		EventManager.AddEventListener("actor-start-conversation", OnStartConversation);
		EventManager.AddEventListener("end-conversation", OnEndConversation);

		orbitForward = Vector3.forward;
		fov = (atTop ? 7 : 10);

		// A player y of 0 maps to 0 and a y of -55 maps to 1. For example, y -27.5 gives camera z
		// 165 and pitch 10.5 plus half the closeup. Mathf.Lerp clamps, so positions beyond that
		// range stop at the ends.
		normalizedLocation = (player.transform.position.y / -55);
		Camera.main.transform.localPosition = new Vector3(0, 0,
			Mathf.Lerp(120, 210, normalizedLocation));
		Camera.main.transform.localEulerAngles = new Vector3(
			Mathf.Lerp(4 + closeup, 17, normalizedLocation),
			180,
			0);

		// Assigned here only so the closeup narrowing below can be measured from it.
		Camera.main.fieldOfView = Lerp.EaseInOut(10, 14, normalizedLocation, 0.5f, 0.5f);

		tiltTransform.localEulerAngles = new Vector3(
			Mathf.Lerp(20, 22, normalizedLocation),
			0,
			0
		);

		// A closeup of 1 narrows the eased field of view by 4 degrees, and 0.5 narrows it by 2.
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, Camera.main.fieldOfView - 4, closeup);
	}

	public void Update() {
		float normalizedLocationTarget = player.transform.position.y / -55;
		normalizedLocation = Mathf.SmoothDamp(normalizedLocation, normalizedLocationTarget,
			ref normalizedLocationVelocity, panSmoothing, panMaxSpeed);
		
		Vector3 localRotation = new Vector3(Mathf.Lerp(4 + closeup, 17, normalizedLocation), 180, 0);
		Vector3 localPosition = new Vector3(0, 0,
			Mathf.Lerp(120, 210, normalizedLocation));
		Camera.main.transform.localPosition = localPosition;
		Camera.main.transform.localEulerAngles = localRotation;
		
		// The flattened direction from the rig to the player; it only matters as orbitFactor rises
		// toward 1.
		Vector3 newDir = player.transform.position - transform.position;
		newDir.y = 0;
		newDir.Normalize();

		// Smoothly switch between direction styles.
		orbitFactor = Mathf.SmoothDamp(orbitFactor, (atTop ? 1 : 0),
			ref orbitFactorVelocity, orbitFactorSmoothing, orbitFactorMaxSpeed);

		// The target yaw is world forward or back by the sign of the player's z, blended toward
		// the player's direction by orbitFactor. RotateTowards caps each step at 20 radians per
		// second before SmoothDamp softens it further.
		orbitForward = Vector3.SmoothDamp(orbitForward,
			Vector3.RotateTowards(orbitForward,
								  Vector3.Slerp((player.transform.position.z < 0) ? -Vector3.forward : Vector3.forward,
								                newDir, orbitFactor),
			                      20 * Time.deltaTime, 10),
			ref orbitForwardVelocity, orbitSmoothing, orbitMaxSpeed);
		orbitTransform.forward = orbitForward;

		// This transform tracks the player exactly each frame, unlike the smoothed orbit.
		orbitImmediateTransform.LookAt(player.transform.position);

		Camera.main.fieldOfView = Lerp.EaseInOut(10, 14, normalizedLocation, 0.5f, 0.5f);

		tiltTransform.localEulerAngles = new Vector3(
			Mathf.Lerp(20, 22, normalizedLocation),
			0,
			0
		);

		// Zoom
		closeup = Maths.AccelerateTowards(closeup, closeupTarget, 
			ref closeupVelocity, 0.2f, 0.1f, -1f, -1f);
		// Applied after the eased field of view is rewritten this frame, so the narrowing never
		// compounds across frames.
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, Camera.main.fieldOfView - 4, closeup);

		// Update Orbit Hints.
		if(atTop && !orbitHintLeft.activeSelf) {
			orbitHintLeft.SetActive(true);
			orbitHintRight.SetActive(true);
		}
		if(!atTop && orbitHintLeft.activeSelf) {
			orbitHintLeft.SetActive(false);
			orbitHintRight.SetActive(false);
		}

		// Rewritten every frame, so the actor player tag always follows atTop.
		Actor.playerTag = (atTop ? "PseudoPlayer" : "Player");
	}
	
	/// <summary>
	/// Sets the final pose with no smoothing: orbit direction, orbit factor, location, field of
	/// view and tilt jump straight to their targets, so a relocated player is framed at once.
	/// </summary>
	public void SnapToPlayer() {
		Vector3 newDir = player.transform.position - transform.position;
		newDir.y = 0;
		newDir.Normalize();

		orbitForward = (atTop
						? newDir
						: (player.transform.position.z < 0) ? -Vector3.forward : Vector3.forward);
		orbitFactor = (atTop ? 1 : 0);
		fov = (atTop ? 7 : 10);

		normalizedLocation = (player.transform.position.y / -55);
		Camera.main.transform.localPosition = new Vector3(0, 0,
			Mathf.Lerp(120, 210, normalizedLocation));
		Camera.main.transform.localEulerAngles = new Vector3(
			Mathf.Lerp(4 + closeup, 17, normalizedLocation),
			180,
			0);
	
		orbitImmediateTransform.LookAt(player.transform.position);
		orbitTransform.forward = orbitForward;

		Camera.main.fieldOfView = Lerp.EaseInOut(10, 14, normalizedLocation, 0.5f, 0.5f);

		tiltTransform.localEulerAngles = new Vector3(
			Mathf.Lerp(20, 22, normalizedLocation),
			0,
			0
		);

		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, Camera.main.fieldOfView - 4, closeup);
	}

	public void OnStartConversation() {
		// Look actions keep the wide view; other conversations zoom in, but only while atTop is
		// set.
		if(atTop && Actor.current.activeAction.action != "Look")
			closeupTarget = 1;
	}

	public void OnEndConversation() {
		closeupTarget = 0;
	}
}
