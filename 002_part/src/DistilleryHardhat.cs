/*
 * Shows or hides a hardhat's renderer when the put-on and take-off events fire, and mirrors the
 * state in a static flag that the hardhat area reads. Each event acts at most once per instance. A
 * saved storage-visit condition turns the hat on at start.
 */
using UnityEngine;

public class DistilleryHardhat : MonoBehaviour {
  public static bool wearingThem = false;

  public Transform hatHair;
  public Vector3 hatHairScale;
  
  bool putThemOn = false;
  bool tookThemOff = false;

  public void Start() {
    EventManager.AddEventListener("put-on-hardhats", () => {
      if (!putThemOn) {
        enabled = true;
        renderer.enabled = true;
        wearingThem = true;
        putThemOn = true;
      }
    }, false);
    
    EventManager.AddEventListener("take-off-hardhats", () => {
      if (!tookThemOff) {
        enabled = false;
        renderer.enabled = false;
        wearingThem = false;
        tookThemOff = true;
      }
    }, false);
    
    // if we've been back, hardhats get aggressively enabled
    if (GameStateManager.main.CheckCondition("distillery-saw-storage")) {
      enabled = true;
      renderer.enabled = true;
      wearingThem = true;
      putThemOn = true;
    }
    // if not, just disable this shit
    else {
      enabled = false;
      renderer.enabled = false;
      wearingThem = false;
    }
  }
  
  /// <summary>
  /// Keeps the renderer in step with the component's enabled state, so toggling enabled alone shows
  /// or hides the hat.
  /// </summary>
  public void OnEnable() {
    if (renderer) {
      renderer.enabled = true;
    }
  }
  
  public void OnDisable() {
    if (renderer) {
      renderer.enabled = false;
    }
  }
  
  /// <summary>
  /// Runs only while enabled, that is while the hat is worn, and multiplies the hair's current
  /// local scale per axis; e.g. (1,1,1) times hatHairScale (1,0.5,1) gives (1,0.5,1).
  /// </summary>
  public void LateUpdate() {
    if (hatHair != null) {
      Vector3 scale = hatHair.localScale;
      scale.x *= hatHairScale.x;
      scale.y *= hatHairScale.y;
      scale.z *= hatHairScale.z;
      hatHair.localScale = scale;
    }
  }
}
