/*
 * Frames the rip view: the camera sits 5 up and 10 back, pitched 23° down and facing back, with a
 * narrow 20° view and fog from 0 to 20.
 */
using UnityEngine;

public class XanaduRip : MonoBehaviour
{
	public void Start()
	{
		XanaduSimulation.main.simulationCamera.transform.position = new Vector3(0,5,10);
		XanaduSimulation.main.simulationCamera.transform.rotation = Quaternion.Euler(23,180,0);
		XanaduSimulation.main.simulationCamera.fieldOfView = 20;
		XanaduSimulation.main.fog = true;
		XanaduSimulation.main.fogNear = 0;
		XanaduSimulation.main.fogFar = 20;
	}
}
