using UnityEngine;

public class DistilleryGlow : MonoBehaviour {
	// Update is called once per frame
	public void Update () {
		// Matching the camera's forward direction keeps the glow facing the view every frame.
		transform.forward = Camera.main.transform.forward;
	}
}
