using UnityEngine;

public class MuseumUpperDwellingVisit : MonoBehaviour
{
	public MuseumUpperDwelling dwelling;
	
	public void OnTriggerEnter(Collider other)
	{
		// Only arms the dwelling. The phase changes later, when MainCamera exits the dwelling's
		// trigger.
		if(other.tag == "Player")
		{
			// Mark as a recent visit
			dwelling.recentVisit = true;
		}
	}
}
