/*
 * Hides the cat at start unless the bureau has been visited and left.
 */
using UnityEngine;

public class BureauCat : MonoBehaviour 
{
	public void Start()
	{
		if(!GameStateManager.main.CheckCondition("bureau-visited-and-left"))
		{
			gameObject.SetActive(false);
		}
	}
}
