// File containing enum definition for supported camera navigation modes.
/// Enum of supported camera navigation modes.
///
/// This enum is used by game code to set the mode of navigation control when pushing a
/// mode onto the camera nav stack. It is used by CameraController.PushCameraNavMode to
/// construct an instance of the corresponding concrete subclass of CameraNavMode.
public enum CameraNavMode
{
  // Pan mode is used to re-center and pan the MRU camera to point at a certain location
  // in the scene.
  Pan,

  // Spin mode is used to spin the MRU camera left and right.
  Spin,

  // Track mode is used to find and track a target object in the scene and ensure that it
  // remains centered in the view of the MRU camera.
  Track,
}
