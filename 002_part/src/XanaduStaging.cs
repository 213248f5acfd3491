using UnityEngine;

public class XanaduStaging : MonoBehaviour {
  public static XanaduStaging main;
  public bool closeup;
  public Transform backdropFire;
  public Transform backdropTransform;

  protected float bgTime;
  protected Noise1 noise;

  public void Awake () {
    if (!main) {
      main = this;
    }
    noise = new Noise1(64);
  }

  void Start () {
    // these are not great keys to have in the released game...
    DebugManager.main.AddKey(KeyCode.B, () => { if (closeup) FullView(); else CloseupView(); });
  }

  /// <summary>
  /// bgTime advances at a rate wandering between 0.1 and 0.3 per second; the fire slides in a loop
  /// from 0 to 40 units, and the backdrop sways within plus or minus 5 degrees.
  /// </summary>
  public void Update () {
    bgTime += Time.deltaTime * Mathf.Lerp(0.1f, 0.3f, noise.Cubic(Time.time * 0.1f));
    backdropFire.localPosition = new Vector3(Mathf.Repeat(bgTime, 1f) * 40, 0, 0);
    backdropTransform.localEulerAngles = new Vector3(0, (noise.Cubic(Time.time * 0.002f) * 2f - 1f) * 5f, 0);
  }

  /// <summary>
  /// The close view sits at z 12 and the full view at z 30 with a slight tilt; both clear afterglow
  /// and toggle the degauss action through events.
  /// </summary>
  public void CloseupView () {
    closeup = true;
    Camera.main.transform.position = new Vector3(0, 0, 12);
    Camera.main.transform.localEulerAngles = new Vector3(0, 180, 0);
    XanaduDisplay.main.ClearGhosting(true);
    // hide cursor this one frame if it was moved, this hides the change made by the next instruction
    Cursor.main.EnterScreenSpace();
    StartCoroutine(TimeUtils.DelayOneFrame(() => { Cursor.main.ExitScreenSpace(); }));
    EventManager.TriggerEvent("enable-degauss-action");
  }

  public void FullView () {
    closeup = false;
    DialogManager.main.gameObject.SetActive(true);
    DialogDisplay.main.gameObject.SetActive(true);
    Camera.main.transform.position = new Vector3(0, 0, 30);
    Camera.main.transform.localEulerAngles = new Vector3(357.9f, 180, 0);
    XanaduDisplay.main.ClearGhosting(true);
    // hide cursor this one frame if it was moved, this hides the change made by the next instruction
    Cursor.main.EnterScreenSpace();
    StartCoroutine(TimeUtils.DelayOneFrame(() => { Cursor.main.ExitScreenSpace(); }));
    EventManager.TriggerEvent("disable-degauss-action");
  }
}
