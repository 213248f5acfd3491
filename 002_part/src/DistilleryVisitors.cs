/*
 * Disables itself at start once the tour is complete. Otherwise, when the player leaves this
 * trigger, conway follows shannon, who follows doolittle; it raises visitors-collected and
 * disables itself so this happens once.
 */
using UnityEngine;

public class DistilleryVisitors : MonoBehaviour {

	public CharacterManager conway;
	public CharacterManager shannon;
	public CharacterManager doolittle;

	public void Start()
	{
		EventManager.AddEventListener ("end-of-tour-conversation", OnEndOfTour);

		if (GameStateManager.main.CheckCondition ("distillery-tour-completed"))
		{
			gameObject.SetActive (false);
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			conway.Follow (shannon);
			shannon.Follow (doolittle);
			gameObject.SetActive (false);
			EventManager.TriggerEvent ("visitors-collected");
		}
	}

	public void OnEndOfTour()
	{
		gameObject.SetActive (false);
	}
}
