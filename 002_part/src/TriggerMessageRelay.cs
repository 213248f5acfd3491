using UnityEngine;

// Passes its trigger messages on to the target under the suffixed name, e.g. OnTriggerEnterChurch.
public class TriggerMessageRelay : MonoBehaviour {
	public GameObject target;
	public string suffix;

	void OnTriggerEnter(Collider other) {
		target.SendMessage("OnTriggerEnter" + suffix, other, SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerStay(Collider other) {
		target.SendMessage("OnTriggerStay" + suffix, other, SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerExit(Collider other) {
		target.SendMessage("OnTriggerExit" + suffix, other, SendMessageOptions.DontRequireReceiver);
	}
}
