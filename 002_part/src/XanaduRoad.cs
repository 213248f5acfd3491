/*
 * Sets up the road view, then dollies the camera along z, eased by Lerp.EaseIn between 8 and −4,
 * over 20 seconds as travelTime rises by 0.05 per second. When glitched, it forces noise level 0.9
 * and turns off automatic ghosting clearing.
 */
using UnityEngine;

public class XanaduRoad : MonoBehaviour
{
	protected float travelTime;

	public void Start()
	{
		XanaduSimulation.main.simulationCamera.transform.localPosition = new Vector3(0, 1, 4);
		XanaduSimulation.main.simulationCamera.transform.localEulerAngles = new Vector3(-6, 180, 0);
		XanaduSimulation.main.simulationCamera.fieldOfView = 40;
		XanaduSimulation.main.fog = true;
		XanaduSimulation.main.fogNear = 0;
		XanaduSimulation.main.fogFar = 24;
		
		if (XanaduSimulation.main.glitched)
		{
			XanaduNoise.main.SetLevel(0.9f);
			XanaduSimulation.main.autoClearGhosting = false;
		}
		
		travelTime = 0;
	}
	
	public void Update()
	{
		travelTime = Mathf.MoveTowards(travelTime, 1, Time.deltaTime * 0.05f);
		XanaduSimulation.main.simulationCamera.transform.localPosition = new Vector3(0, 1, Lerp.EaseIn(8,-4, travelTime, 0,1));
	}
}
