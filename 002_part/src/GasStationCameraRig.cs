/*
 * Plays the camera rig's clips forward or backward to move between sky, surface and basement, and
 * hands the camera between the intro hint and the camera actor during the intro. Start parks the
 * camera actor at the intro hint, whose collider is off at night. The intro start event re-enables
 * the hint and disables the actor; the complete event reverses that and blends to the "Sky"
 * camera.
 */
using UnityEngine;

public class GasStationCameraRig : MonoBehaviour {
	
	public static GasStationCameraRig main;
	
	protected CameraActor cameraActor;
	protected Collider introHint;

	public void Awake() {
		if (!main) main = this;
	}
	
	public void Start() {
		cameraActor = transform.Find("Actor").GetComponent<CameraActor>();
		introHint = transform.Find("IntroHint").GetComponent<Collider>();
		
		cameraActor.transform.position = introHint.transform.position;
		if (GasStation.main.isNight) introHint.enabled = false;
		
		EventManager.AddEventListener("scene-intro-animation-start", delegate() {
			introHint.enabled = true;
			cameraActor.enabled = false;
			cameraActor.transform.position = introHint.transform.position;
		});
		EventManager.AddEventListener("scene-intro-animation-complete", delegate() {
			introHint.enabled = false;
			cameraActor.enabled = true;
			CameraRig.main.Blend("Sky", 0, 1);
		});
	}
	
	public void SkyToSurface() {
		// Stopping every clip first keeps the sky and basement clips from running together.
		animation.Stop();
		animation["GasStationCameraRigSky"].speed = 0.1f;
		animation["GasStationCameraRigSky"].normalizedTime = 0;
		animation.Play("GasStationCameraRigSky");
	}
	
	public void SurfaceToBasement() {
		animation.Stop();
		animation["GasStationCameraRigBasement"].speed = 0.2f;
		animation["GasStationCameraRigBasement"].normalizedTime = 0;
		animation.Play("GasStationCameraRigBasement");
		// The cursor enters screen space for the move; OnBasement brings it back only when the
		// clip ran forward.
		Cursor.main.EnterScreenSpace();
	}
	
	public void BasementToSurface() {
		animation.Stop();
		animation["GasStationCameraRigBasement"].speed = -0.2f;
		animation["GasStationCameraRigBasement"].normalizedTime = 1;
		animation.Play("GasStationCameraRigBasement");
		// The reversed clip ends in OnSurface, which checks the negative speed before the cursor
		// leaves screen space.
		Cursor.main.EnterScreenSpace();
	}
	
	public void OnSky() {
		CameraRig.main.Activate("Sky");
	}
	
	public void OnTruck() {
		GasStation.main.TruckEnter();
	}
	
	public void OnLand() {}
	
	public void OnBasement() {
		if (animation["GasStationCameraRigBasement"].speed > 0) {
			Cursor.main.ExitScreenSpace();
		}
	}
	
	public void OnSurface() {
		if (animation["GasStationCameraRigBasement"].speed < 0) {
			Cursor.main.ExitScreenSpace();
		}
	}

}
