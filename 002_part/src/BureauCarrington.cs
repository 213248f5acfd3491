/*
 * Hides this object at start unless the configured game-state condition holds.
 */
using UnityEngine;

public class BureauCarrington : MonoBehaviour 
{
	public string condition;

	private void Start() 
	{
		if(!GameStateManager.main.CheckCondition(condition))
		{
			gameObject.SetActive(false);
		}
	}
}
