/*
 * Flies the simulation camera through a fogged tunnel with fog spanning 0 to 10. travelTime climbs
 * 0.02 per second, reaching 1 after 50 seconds, and drives the camera's z through Lerp.EaseIn
 * between 0 and -32.
 */
using UnityEngine;

public class XanaduTunnel : MonoBehaviour {
  protected float travelTime;

  public void Start () {
    XanaduSimulation.main.simulationCamera.transform.localPosition = new Vector3(0, 1, 0);
    XanaduSimulation.main.simulationCamera.transform.localEulerAngles = new Vector3(0, 180, 0);
    XanaduSimulation.main.simulationCamera.fieldOfView = 60;
    XanaduSimulation.main.fog = true;
    XanaduSimulation.main.fogNear = 0;
    XanaduSimulation.main.fogFar = 10;
    travelTime = 0;
  }

  public void Update () {
    travelTime = Mathf.MoveTowards(travelTime, 1, Time.deltaTime * 0.02f);

    XanaduSimulation.main.simulationCamera.transform.localPosition = new Vector3(0, 1, Lerp.EaseIn(0, -32, travelTime, 0, 1));
  }
}
