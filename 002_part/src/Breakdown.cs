using UnityEngine;
using System.Collections;

public class Breakdown : MonoBehaviour {
	public static Breakdown main;

	public Camera mainCamera;
	public Camera bikeCamera;
	public float testElevation;
	public float cameraChangePauseLength = 1;
	public bool debugBikeDetail;
	
	private CameraFader mainCameraFader;
	private CameraFader bikeCameraFader;

	public void Awake () {
		// The first instance to wake becomes main; later instances leave it alone.
		if (!main) {
			main = this;
		}

		mainCameraFader = mainCamera.GetComponent<CameraFader>();
		bikeCameraFader = bikeCamera.GetComponent<CameraFader>();

		if (debugBikeDetail) {
			SetBikeCamera();
		} else {
			SetMainCamera();
		}
		var animation = bikeCamera.transform.parent.parent.GetComponent<Animation>();
		animation["BreakdownSpin"].speed = 0.02f;
	}

	private void Start() {
		Cursor.main.EnterScreenSpace();

		DebugManager.main.AddKeyLateUpdate(KeyCode.J, delegate {
			SetMainCamera();
		});
		DebugManager.main.AddKeyLateUpdate(KeyCode.K, delegate {
			SetBikeCamera();
		});

		DebugManager.main.AddKeyLateUpdate(KeyCode.U, delegate {
			StartCoroutine(FadeToMainCamera());
		});
		DebugManager.main.AddKeyLateUpdate(KeyCode.I, delegate {
			StartCoroutine(FadeToBikeCamera());
		});
	}

	public void SetMainCamera () {
		bikeCamera.enabled = false;
		mainCamera.enabled = true;

		// Hard cuts skip the event when EventManager.main is null, while the fade paths below
		// raise it without that check.
		if (EventManager.main != null) {
			EventManager.TriggerEvent("camera-is-tree");
		}
	}
	
	public void SetBikeCamera () {
		bikeCamera.enabled = true;
		mainCamera.enabled = false;

		if (EventManager.main != null) {
			EventManager.TriggerEvent("camera-is-bike");
		}
	}

	public IEnumerator FadeToBikeCamera () {
		mainCamera.enabled = false;
		bikeCamera.enabled = true;

		// The event is raised only after the fader has stayed at alpha 1 for
		// cameraChangePauseLength seconds.
		bikeCameraFader.alpha = 1;
		yield return new WaitForSeconds(cameraChangePauseLength);
		bikeCameraFader.alpha = 0;

		EventManager.TriggerEvent("camera-is-bike");
	}

	public IEnumerator FadeToMainCamera () {
		mainCamera.enabled = true;
		bikeCamera.enabled = false;
		
		mainCameraFader.alpha = 1;
		yield return new WaitForSeconds(cameraChangePauseLength);
		mainCameraFader.alpha = 0;

		EventManager.TriggerEvent("camera-is-tree");
	}
	
	public void SnapRightToLeft() {
	}
}
