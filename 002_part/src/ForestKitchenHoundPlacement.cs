/*
 * Keeps only one of two hound objects: the couch hound when the one:dog-nameless condition holds,
 * and the Conway hound otherwise.
 */
using UnityEngine;

public class ForestKitchenHoundPlacement : MonoBehaviour 
{
	public GameObject conwayHound, couchHound;
	
	private void Start()
	{
		if (GameStateManager.main.CheckCondition("one:dog-nameless"))
		{
			conwayHound.SetActive(false);
		}
		else
		{
			couchHound.SetActive(false);
		}
	}
}
