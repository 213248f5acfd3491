/*
 * Drives the kitchen camera through its scripted moves. Event listeners start the main camera
 * animation or the hypnosis clip, and both hide the cursor. OnTable and OnCouch stop the animation
 * and open a dialogue with the cursor shown again. OnHypnotizeComplete passes the end of hypnosis
 * on as "hypnotize-complete", which ForestKitchenEnding waits for.
 */
using UnityEngine;

public class ForestKitchenCamera : MonoBehaviour 
{
	public CharacterManager shannon, ezra;
	public Transform shannonStop, ezraStop;

	public TextAsset doctorConversationOne, shannonEzraConversation, doctorConversationTwo;
	public Vector3 tableConversationPosition, couchConversationPosition;

	private bool hadFirstDoctorConversation;

	public void Start()
	{
		EventManager.AddEventListener("advance-camera", Advance);
		EventManager.AddEventListener("hypnotize-camera", Hypnotize);

		shannon.MoveTo(shannonStop);
		ezra.MoveTo(ezraStop);

		Cursor.main.EnterScreenSpace();
	}

	public void Advance()
	{
		// Enabling the state lets the animation run on from its current time; OnTable and OnCouch
		// disable it again to hold the camera where it stopped.
		animation["ForestKitchenCamera"].enabled = true;
		EventManager.TriggerEvent("disable-cursor");
	}

	public void Hypnotize()
	{
		animation.Play("ForestKitchenCameraHypnotize");
		EventManager.TriggerEvent("disable-cursor");
	}

	public void OnTable()
	{
		animation["ForestKitchenCamera"].enabled = false;

		// The seated bodies are shown and the walking characters hidden, so one set takes the
		// place of the other.
		transform.Find("/ShannonCouch/ShannonBody").renderer.enabled = true;
		transform.Find("/EzraCouch/EzraBody").renderer.enabled = true;

		shannon.gameObject.SetActive(false);
		ezra.gameObject.SetActive(false);

		// The first table visit plays doctorConversationOne, and every later visit plays
		// doctorConversationTwo.
		if (!hadFirstDoctorConversation)
		{
			EventManager.TriggerEvent("enable-cursor");
			DialogManager.LoadAndStartConversation(doctorConversationOne, tableConversationPosition, 0, true);
			hadFirstDoctorConversation = true;
		}
		else
		{
			EventManager.TriggerEvent("enable-cursor");
			DialogManager.LoadAndStartConversation(doctorConversationTwo, tableConversationPosition, 0, true);
		}
	}

	public void OnCouch()
	{
		animation["ForestKitchenCamera"].enabled = false;
		DialogManager.LoadAndStartConversation(shannonEzraConversation, couchConversationPosition, 0, true);
		EventManager.TriggerEvent("enable-cursor");
	}

	public void OnHypnotizeComplete()
	{
		EventManager.TriggerEvent("hypnotize-complete");
	}
}
