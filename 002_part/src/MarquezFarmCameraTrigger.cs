/*
 * While the player stays inside, keeps requesting a fixed farm time.
 */
using UnityEngine;

public class MarquezFarmCameraTrigger : MonoBehaviour 
{
	public float time;
	
	public void OnTriggerStay(Collider other)
	{
		if(other.tag == "Player")
		{
			MarquezFarm.main.SetTime(time);
		}
	}
}
