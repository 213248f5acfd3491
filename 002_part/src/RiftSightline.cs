/*
 * Tracks a point midway between the Rift's two eye cameras and gives a ray from there along their
 * averaged facing. Awake finds the cameras, and Update moves this object each frame. The first
 * instance becomes main, which the cursor and frustum read.
 */
using UnityEngine;

public class RiftSightline : MonoBehaviour {
  public static RiftSightline main;
  public bool debug;
  public Transform riftTransform;
  public Transform debugRiftTransform;
  
  [HideInInspector]
  public Transform cameraLeft;
  [HideInInspector]
  public Transform cameraRight;
  
  public Ray ray {
    get {
      return new Ray(transform.position, transform.forward);
    }
  }
  
  public float fieldOfView {
    get {
      // Reads the left camera only, so both eyes are treated as sharing one field of view.
      return cameraLeft.GetComponent<Camera>().fieldOfView;
    }
  }
  
  public void Awake () {
    if (!main) {
      main = this;
    }
    
    // Expects child cameras named CameraLeft and CameraRight under riftTransform.
    cameraLeft = riftTransform.Find("CameraLeft");
    cameraRight = riftTransform.Find("CameraRight");
    
    if (debug) {
      SetupDebug();
    }
  }
  
  public void SetupDebug () {
    // In debug mode, the camera controller follows debugRiftTransform's orientation.
    riftTransform.GetComponent<OVRCameraController>().FollowOrientation = debugRiftTransform;
  }

  public void Update () {
    transform.position = Vector3.Lerp(cameraLeft.position, cameraRight.position, 0.5f);
    transform.rotation = Quaternion.Lerp(cameraLeft.rotation, cameraRight.rotation, 0.5f);
  }
}
