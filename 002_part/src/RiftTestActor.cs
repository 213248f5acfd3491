/*
 * Shows its modal while a RiftFrustum trigger overlaps it, unless an actor is current or
 * suppression is on, and counts itself once toward the cursor's users while showing. Modal actions
 * arrive as OnModalAction and are re-sent as messages on this object.
 */
using UnityEngine;

public class RiftTestActor : MonoBehaviour {
	/// <summary>
	/// Hides every actor's modal while true.
	/// </summary>
	public static bool suppressAll;
	public static RiftTestActor current;
	
	public RiftTestModal modal;
	[HideInInspector]
	public bool suppress;
	
	protected bool haveFrustum;
	protected bool isCursorUser;
	
	public void Start()
	{
		modal.SetDelegate(gameObject);
	}
	
	public void Update()
	{
		// A non-null current actor, set during a look, hides all modals including its own.
		bool isLooking = haveFrustum && !current && !suppress && !suppressAll;
		
		
		if (isLooking) {
			modal.Show();
		} else {
			modal.Hide();
		}
		
		// The flag keeps each actor's contribution to users at most one and removes it exactly
		// once.
		if (isLooking && !isCursorUser) {
			isCursorUser = true;
			RiftTestCursor.main.users += 1;
		}
		
		if (!isLooking && isCursorUser) {
			isCursorUser = false;
			RiftTestCursor.main.users -= 1;
		}
	}
	
	public void FixedUpdate()
	{
		// Cleared before each physics step, so it stays true only while OnTriggerStay keeps
		// reporting the overlap.
		haveFrustum = false;
	}
	
	public void OnTriggerStay(Collider other)
	{
		if (enabled && other.tag == "RiftFrustum") {
			haveFrustum = true;
		}
	}
	
	public void OnModalAction(string message)
	{
		if (message.Length > 0) {
			// A message such as "OnLook" reaches RiftTestActorLook.OnLook with this actor as
			// argument.
			gameObject.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
