/*
 * Singleton on-screen label that fades in and out, with a second suppression fade layered on top
 * that keeps it hidden until the shuttle is mounted. Update combines both fades into one shader
 * alpha and sizes a backing box to the text's screen rect.
 */
using UnityEngine;

public class DistilleryLabel : MonoBehaviour {
  public static DistilleryLabel main;
  
  public GUIText labelText;
  public Transform labelBox;
  
  [HideInInspector]
  public string text;
  
  protected float alpha = 0.0f;
  protected float targetAlpha = 0.0f;
  
  protected float suppressAlpha = 0.0f;
  protected float suppressAlphaTarget = 0.0f;
  
  public void Awake() {
    if (!main) {
      main = this;
    }
  }
  
  public void Start() {
    EventManager.AddEventListener("shuttle-passengers-mounted", OnMountShuttle, false);
    EventManager.AddEventListener("dismount-shuttle", OnDismountShuttle, false);
    
    // Starts fully suppressed; only the shuttle-mounted event lifts the suppression.
    Suppress(true);
  }

  public void Update() {
    // update main alpha
    alpha = Mathf.MoveTowards(alpha, targetAlpha, Time.deltaTime);
    
    // suppression effect
    suppressAlpha = Mathf.MoveTowards(suppressAlpha, suppressAlphaTarget, (1.0f / 0.5f) * Time.deltaTime);
    // The main alpha fades at one unit per second and suppression at two, so a full suppression
    // takes half a second. Suppression multiplies out the result: e.g. alpha 1 with suppressAlpha
    // 0.5 renders at 0.5.
    float final = alpha * (1.0f - suppressAlpha);
    
    // set them
    labelText.material.SetFloat("_Alpha", final);
    labelBox.renderer.material.SetFloat("_Alpha", final);
    
    // update the label size
    Rect r = labelText.GetScreenRect();
    // The box is the text size plus 20 by 10 pixels of padding, taken as a fraction of the screen
    // size and halved.
    labelBox.localScale = new Vector3((r.width + 20.0f) / Camera.main.pixelWidth / 2.0f,
                                      (r.height + 10.0f) / Camera.main.pixelHeight / 2.0f,
                                      0.0f);
    labelBox.localPosition = new Vector3(0.0f, (1.0f / Camera.main.pixelHeight) * 5.0f, 0.0f);
  }
  
  public void ShowLabel(string t, bool immediate = false) {
    text = t;
    // The stored text keeps the caller's casing for comparison by label areas, while the display
    // is upper-cased.
    labelText.text = t.ToUpper();
    targetAlpha = 1.0f;
    if (immediate) {
      alpha = 1.0f;
    }
  }
  
  public void HideLabel(bool immediate = false) {
    // Replacing text means no label area's label matches it any more.
    text = "\0";
    targetAlpha = 0.0f;
    if (immediate) {
      alpha = 0.0f;
    }
  }
  
  public void Suppress(bool immediate = false) {
    suppressAlphaTarget = 1.0f;
    if (immediate) {
      suppressAlpha = 1.0f;
    }
  }
  
  public void Unsuppress(bool immediate = false) {
    suppressAlphaTarget = 0.0f;
    if (immediate) {
      suppressAlpha = 0.0f;
    }
  }
  
  public void OnMountShuttle() {
    Unsuppress();
  }
  
  public void OnDismountShuttle() {
    Suppress();
  }
}
