/*
 * While visible, passes the marker's position and its intensity, clamped to [0, 1], to this
 * renderer's material. It also holds the object 0.05 units toward the camera from its starting
 * position.
 */
using UnityEngine;

public class ElkhornMineTramMarkerRenderer : MonoBehaviour {
	protected Vector3 originalPosition;
	public void Start() {
		originalPosition = transform.position;
	}
	
	public void LateUpdate() {
		if (renderer.enabled) {
			Vector3 t = ElkhornMineTramMarker.main.transform.position;
			Vector4 target;
			target.x = t.x;
			target.y = t.y;
			target.z = t.z;
			target.w = 1;
			renderer.material.SetVector("_Target", target);
			renderer.material.SetFloat("_Albedo", Mathf.Clamp01(ElkhornMineTramMarker.main.intensity));
			
			t = originalPosition;
			// Recomputed each frame from the stored start, so the offset never builds up as the
			// camera turns.
			t -= Camera.main.transform.forward * 0.05f;
			transform.position = t;
		}
	}
}
