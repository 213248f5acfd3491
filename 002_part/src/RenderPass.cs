/// <summary>
/// Enumeration of possible CameraEvent message contexts.  Passes and possible
/// locations are as follows:
///
/// CameraController.PreRender
/// CameraController.PostRender
///
/// Unity.OnWillRenderObject
///
/// Camera.OnPreCull
/// Camera.OnPreRender
/// Camera.OnPostRender
/// </summary>
public enum RenderPass { PreRender, PostRender }
