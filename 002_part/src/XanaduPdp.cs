/*
 * Sets up the pdp view: the camera sits at z 11 facing back toward the origin, fog runs from 0 to
 * 25, and the skeletons start hidden. The S debug key and the "pdp-skeletons-appear" and
 * "pdp-skeletons-disappear" events show or hide them.
 */
using UnityEngine;

public class XanaduPdp : MonoBehaviour
{
	public Transform skeletons;
	
	private bool started;
	
	public void Start()
	{
		XanaduSimulation.main.simulationCamera.transform.position = new Vector3(0,0,11);
		XanaduSimulation.main.simulationCamera.transform.rotation = Quaternion.Euler(0,180,0);
		XanaduSimulation.main.fog = true;
		XanaduSimulation.main.fogNear = 0;
		XanaduSimulation.main.fogFar = 25;
		skeletons.gameObject.SetActive(false);
		
		if (!started)
		{
			started = true;
			DebugManager.main.AddKey(KeyCode.S, OnSkeletonsAppear);
			EventManager.AddEventListener("pdp-skeletons-appear", OnSkeletonsAppear);
			EventManager.AddEventListener("pdp-skeletons-disappear", OnSkeletonsDisappear);
		}
		
	}
	
	public void OnSkeletonsAppear()
	{
		skeletons.gameObject.SetActive(true);
	}
	
	public void OnSkeletonsDisappear()
	{
		skeletons.gameObject.SetActive(false);
	}
}
