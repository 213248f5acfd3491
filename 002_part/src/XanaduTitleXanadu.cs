/*
 * Shows one Transform of frames at a time, starting with the first. It steps to the next on each
 * vector-glitch-peak event and wraps after the last.
 */
using UnityEngine;

public class XanaduTitleXanadu : MonoBehaviour {
  public Transform[] frames;

  protected bool eventsAdded;

  protected int frameCursor;

  public void Start () {
    XanaduDisplay.main.brightness = 0.25f;
    XanaduSimulation.main.simulationCamera.transform.position = new Vector3(0, 0, 5);
    XanaduSimulation.main.simulationCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
    XanaduSimulation.main.simulationCamera.fieldOfView = 60;
    XanaduSimulation.main.fog = false;
    XanaduNoise.main.SetLevel(0.7f);

    foreach (Transform f in frames)
      f.gameObject.SetActive(false);
    frames[0].gameObject.SetActive(true);

    // If Start runs again on a reload, eventsAdded keeps the listener from being registered twice.
    if (!eventsAdded) {
      EventManager.AddEventListener("vector-glitch-peak", OnGlitchPeak, false);
    }

    eventsAdded = true;
  }

  public void OnGlitchPeak () {
    // With three frames, the cursor goes 0, 1, 2, 0.
    frameCursor = (frameCursor + 1) % frames.Length;
    foreach (Transform f in frames)
      f.gameObject.SetActive(false);
    frames[frameCursor].gameObject.SetActive(true);
  }
}
