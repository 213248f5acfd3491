/*
 * Actor action that chooses a conversation asset and starts it through DialogManager, placing the
 * dialog either in screen space or in the world near the actor. A fixed conversation takes
 * priority. Otherwise the first conditional entry whose condition passes in GameStateManager is
 * used, and IsActive applies the same selection. Release is called whenever an "end-conversation"
 * event fires. The cursor enters screen space when the dialog starts and leaves it in OnActionEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class ConditionalConversation {
	public string condition;
	public TextAsset conversationFile;
}

public class DialogAction : ActorAction
{
	public TextAsset conversation;
	public List<ConditionalConversation> conditionalConversationList;
	public Transform dialogPosition;
	public Transform movingDialogTarget;
	public bool positionDialogInScreenSpace;
	public bool hideArrow;
	public int dialogLineCount;
	public bool oneTimeOnly;

	public string actorStartConversationEvent;

	// Use this for initialization
	public void Start()
	{
		EventManager.AddEventListener("end-conversation", () => { Release(); }, false);
	}

	public override void OnActionStart()
	{
		// Sends the shared start event first, then the per-actor event named in
		// actorStartConversationEvent.
		EventManager.TriggerEvent("actor-start-conversation");

		EventManager.TriggerEvent(actorStartConversationEvent);
	}

	public override void OnActionReady()
	{
		TextAsset file;

		// A fixed conversation overrides the conditional list; with neither, the action throws.
		if (conversation != null) {
			file = conversation;
		} else if (conditionalConversationList != null && conditionalConversationList.Count > 0) {
			if (debugIgnoreConditions) {
				file = conditionalConversationList[0].conversationFile;
			} else {
				// Takes the first entry, in list order, whose condition passes; First throws if no
				// entry passes.
				file = conditionalConversationList
					.Where(n => GameStateManager.main.CheckCondition(n.condition, true))
					.First()
					.conversationFile;
			}
		} else {
			throw new System.Exception("No conversation file provided for " + gameObject);
		}

		if (positionDialogInScreenSpace)
		{
			if (dialogPosition != null) {
				DialogManager.LoadAndStartConversation(file, dialogPosition.position, dialogLineCount, true, hideArrow);
			} else {
				DialogManager.LoadAndStartConversation(file, DialogManager.main.defaultScreenSpacePosition, dialogLineCount, true, hideArrow);
			}
		}
		else
		{
			Vector3 position;

			// World-space placement falls back from dialogPosition to the actor's modal alignment,
			// then to the modal's own position, and is lifted 0.25 units; e.g. a modal at y = 2
			// puts the dialog at y = 2.25.
			if (dialogPosition != null) {
				position = dialogPosition.position;
			} else if (actor.modalAlignment != null) {
				position = actor.modalAlignment.position;
			} else {
				position = actor.modal.transform.position;
			}

			DialogManager.LoadAndStartConversation(file, position + Vector3.up * 0.25f, dialogLineCount, false, hideArrow);
		}

		Cursor.main.EnterScreenSpace();

		if (oneTimeOnly)
		{
			// With oneTimeOnly, the actor's suppress flag is set as soon as the conversation
			// starts.
			actor.suppress = true;
		}

		if (movingDialogTarget != null)
		{
			// Keeps the dialog's focal point on the moving target for as long as DialogManager
			// reports a dialog running.
			StartCoroutine(UpdateFocalPointCoroutine());
		}
	}

	public override void OnActionEnd()
	{
		Cursor.main.ExitScreenSpace();
	}

	/// <summary>
	/// Mirrors the selection in OnActionReady: a fixed conversation, or the debug flag with a
	/// non-empty list, defers to the base check; otherwise at least one conditional entry must also
	/// pass.
	/// </summary>
	public override bool IsActive {
		get {
			if (this.conversation != null) {
				return base.IsActive;
			}

			if (debugIgnoreConditions && conditionalConversationList.Count > 0) {
				return base.IsActive;
			}

			ConditionalConversation conditionalConversation = null;
			if (conditionalConversationList != null && conditionalConversationList.Count > 0) {
				conditionalConversation = conditionalConversationList
					.Where(n => GameStateManager.main.CheckCondition(n.condition, true))
					.FirstOrDefault();
			}

			return base.IsActive && conditionalConversation != null;
		}
	}

	IEnumerator UpdateFocalPointCoroutine()
	{
		while (DialogManager.main.dialogRunning)
		{
			DialogManager.SetFocalPoint(movingDialogTarget.position);

			yield return null;
		}
	}
}
