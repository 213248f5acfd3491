using UnityEngine;

public class BureauFan : MonoBehaviour {
	public float speedFactor;

	// Update is called once per frame
	public void Update () {
		// Angle grows without limit at speedFactor degrees per second; Unity wraps Euler angles.
		transform.localEulerAngles = new Vector3(
			0.0f,
			Time.time * speedFactor,
			0.0f
		);
	}
}
