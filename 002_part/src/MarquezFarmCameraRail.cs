/*
 * Maps the player's progress along direction onto a farm time between startTime and endTime.
 */
using UnityEngine;

public class MarquezFarmCameraRail : MonoBehaviour 
{
	public Vector3 direction = Vector3.forward;
	public float startTime;
	public float endTime = 1.0f;
	
	public void OnTriggerStay(Collider other)
	{
		if(other.tag == "Player")
		{
			// With a direction of length 10 and the player 5 units along it, t is 0.5.
			float t = Mathf.Clamp01(Vector3.Dot(direction.normalized, other.transform.position - this.transform.position) / direction.magnitude);
			MarquezFarm.main.SetTime(Mathf.Lerp(startTime, endTime, t));
		}
	}
}
