/*
 * The first time any collider enters, sets the entry point to "donald" and marks that as done.
 */
using UnityEngine;

public class HotmkSetSavedPositionToBoardwalk : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (GameStateManager.main.CheckCondition("!hotmk-set-boardwalk-point"))
		{
			GameStateManager.main.SetGameVar("hotmk-entry-point", "donald");
			GameStateManager.main.SetGameVar("hotmk-set-boardwalk-point", "true");
		}
	}
}
