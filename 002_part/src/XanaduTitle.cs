/*
 * Sets up a title card: dim display, camera at z 5 turned to face back, and no fog. Noise rises
 * when glitched, and after four seconds nextScene loads with a 1.5 s blank.
 */
using UnityEngine;

public class XanaduTitle : MonoBehaviour {
  public string nextScene;

  protected float loadTimeout;

  public void Start () {
    XanaduDisplay.main.brightness = 0.25f;
    XanaduSimulation.main.simulationCamera.transform.position = new Vector3(0, 0, 5);
    XanaduSimulation.main.simulationCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
    XanaduSimulation.main.simulationCamera.fieldOfView = 60;
    XanaduSimulation.main.fog = false;
    if (XanaduSimulation.main.glitched) XanaduNoise.main.SetLevel(0.8f);
    loadTimeout = 4;
  }

  public void Update () {
    loadTimeout = Mathf.MoveTowards(loadTimeout, 0, Time.deltaTime);

    // An empty nextScene keeps the title up indefinitely.
    if (loadTimeout == 0 && nextScene.Length > 0) {
      XanaduSimulation.main.Load(nextScene, 1.5f);
    }
  }
}
