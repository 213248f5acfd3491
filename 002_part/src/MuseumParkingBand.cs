/*
 * Once the band goes off-screen after the visitors condition holds, hides it by turning off the
 * actor and each member's renderer.
 */
using UnityEngine;

public class MuseumParkingBand : MonoBehaviour 
{
	public Actor bandActor;
	public GameObject[] bandMembers;
    private bool bandDisappeared;
    
    void OnBecameInvisible()
    {
        // bandDisappeared makes this run at most once.
        if(!bandDisappeared && GameStateManager.main.CheckCondition("museum-parking-met-visitors"))
        {
            // Disable actor
		    bandActor.gameObject.SetActive(false);
		
		    // Hide meshes
		    foreach(var bandMember in bandMembers)
		    {
			    bandMember.renderer.enabled = false;
		    }
            
            // Set flag
            bandDisappeared = true;
        }
    }
}
