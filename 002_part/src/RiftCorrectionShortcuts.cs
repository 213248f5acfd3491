/*
 * Resets the Rift's tracked orientation when X is pressed.
 */
using UnityEngine;

public class RiftCorrectionShortcuts : MonoBehaviour {

  private void Update () {
    if (Input.GetKeyDown(KeyCode.X)) {
      OVRDevice.ResetOrientation(0);
    }
  }

}
