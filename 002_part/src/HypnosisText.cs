/*
 * Drives global hypnosis-text shader values from a two-second sine phase, which varies the clock's
 * rate between 2 and 10 per second and scales intensity between half and full.
 */
using UnityEngine;

public class HypnosisText: MonoBehaviour {
  public static HypnosisText main;
  public float intensity;

  [HideInInspector]
  public float time;

  public void Start () {
    if (!main) {
      main = this;
    }
  }

  public void Update () {
    float phase = Mathf.Sin(Time.time * Mathf.PI * 1f) * 0.5f + 0.5f;
    time += Time.deltaTime * Mathf.Lerp(2f, 10f, phase);
    Shader.SetGlobalFloat("_HypnosisTextIntensity", intensity * Mathf.Lerp(0.5f, 1f, phase));
    Shader.SetGlobalFloat("_HypnosisTextTime", time);
  }
}
