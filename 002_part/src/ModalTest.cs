/*
 * Shows an action modal with a caption and three actions that name this object as target;
 * OnModalAction logs whatever action name it receives.
 */
using UnityEngine;

public class ModalTest : MonoBehaviour {
	public ActionModal modal;
	
	public void Start()
	{
		modal.visible = true;
		modal.text = "JOSEPH";
		modal.AddAction("Talk", gameObject);
		modal.AddAction("Breaker", gameObject);
		modal.AddAction("Look", gameObject);
	}
	
	public void OnModalAction(string name)
	{
		Debug.Log(name);
	}
}
