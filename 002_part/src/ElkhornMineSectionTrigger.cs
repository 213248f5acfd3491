/*
 * Stores sectionName under "elkhorn-mine-section" whenever a Player collider enters;
 * ElkhornMine.Start warps the tram to the matching section, expecting "a" to "f" or "turntable".
 */
using UnityEngine;

public class ElkhornMineSectionTrigger : MonoBehaviour
{
	#region public members
	
	public string sectionName;
	
	#endregion
	
	#region public methods
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			GameStateManager.main.SetGameVar("elkhorn-mine-section", sectionName);
		}
	}
	
	#endregion
}
