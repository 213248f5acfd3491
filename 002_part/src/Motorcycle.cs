/*
 * Swaps a wheel between solid and blurred spoke sets as an animated handle rises, and points a
 * headlight glare sprite at the camera. Both are fed from LateUpdate, so they follow the frame's
 * animation.
 */
using UnityEngine;

public class Motorcycle : MonoBehaviour {
  public Transform[] spokesSolid;
  public Transform[] spokesTransparent;
  public Transform blur;
  public Transform spokeBlurHandle;
  public Transform glare;
  public Transform headlight;
  public Transform currentCamera;
  
  public bool manualBlur = false;
  
  [HideInInspector]
  public float blurAmount = 0;
  
  protected bool isBlurred = false;
  /// <summary>
  /// Handle height recorded in Start; blur is measured as rise above it.
  /// </summary>
  protected float initialSpokeBlurHandleY;

  public void Start () {
    initialSpokeBlurHandleY = spokeBlurHandle.localPosition.y;
  }

  public void LateUpdate () {
    float amount;
    
    if (manualBlur) {
      amount = blurAmount;
    } else {
      // A rise of 0.2 units gives 1. For example, a 0.1 rise gives 0.5, so the blur alpha is 0.5
      // and the transparent spokes are 0.5.
      amount = blurAmount = (spokeBlurHandle.localPosition.y - initialSpokeBlurHandleY) / 0.2f;
    }
    
    // Renderers are toggled only when crossing the 0.01 threshold, tracked by isBlurred from the
    // previous frame.
    if (amount > 0.01f && !isBlurred) {
      foreach (Transform spoke in spokesSolid) {
        spoke.renderer.enabled = false;
      }
      
      foreach (Transform spoke in spokesTransparent) {
        spoke.renderer.enabled = true;
      }
      
      blur.renderer.enabled = true;
    }
    
    if (amount < 0.01f && isBlurred) {
      foreach (Transform spoke in spokesSolid) {
        spoke.renderer.enabled = true;
      }
      
      foreach (Transform spoke in spokesTransparent) {
        spoke.renderer.enabled = false;
      }
      
      blur.renderer.enabled = false;
    }
    
    isBlurred = amount > 0.01f;
    
    if (isBlurred) {
      blur.renderer.material.SetFloat("_Alpha", amount);
      
      foreach (Transform spoke in spokesTransparent) {
        spoke.renderer.material.SetFloat("_Alpha", 1 - amount);
      }
    }
    
    glare.position = headlight.position;
    glare.LookAt(currentCamera.position);
    
    // Normalized so 0 means the headlight faces straight at the camera and 1 means directly away.
    // For example, 36° gives 0.2.
    float angle = Vector3.Angle(headlight.forward, -currentCamera.forward) / 180;
    float glareAlpha = Lerp.Linear(1, 0, angle, 0, 0.2f);

    glare.renderer.material.SetFloat("_Albedo", glareAlpha);
  }

}
