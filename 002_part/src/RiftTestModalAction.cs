/*
 * An icon button under a RiftTestModal. It registers itself in the parent's action list, eases its
 * colour toward the shared hover or base colour, and on cursor down flashes the down colour and
 * passes its message to the modal, which relays it to the modal's delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class RiftTestModalAction : MonoBehaviour {
	public string message;
	
	protected RiftTestModal modal;
	protected Color iconColor;
	protected bool haveCursor;
	
	public void Start()
	{
		// The modal must sit on the direct parent.
		modal = transform.parent.GetComponent<RiftTestModal>();
		// The modal's Start may not have run yet, so create its list if needed.
		if (modal.actions == null)
			modal.actions = new List<RiftTestModalAction>();
		modal.actions.Add(this);
	}
	
	public void Update()
	{
		// Each channel moves at five per second, so after the down flash the icon settles back
		// within 0.2 seconds.
		var target = haveCursor ? RiftTestModalGlobals.main.iconColorOver : RiftTestModalGlobals.main.iconColorBase;
		
		iconColor.r = Mathf.MoveTowards(iconColor.r, target.r, Time.deltaTime * 5.0f);
		iconColor.g = Mathf.MoveTowards(iconColor.g, target.g, Time.deltaTime * 5.0f);
		iconColor.b = Mathf.MoveTowards(iconColor.b, target.b, Time.deltaTime * 5.0f);
		iconColor.a = Mathf.MoveTowards(iconColor.a, target.a, Time.deltaTime * 5.0f);
		
		renderer.material.SetColor("_Color", iconColor);
	}
	
	public void OnCursorOver()
	{
		haveCursor = true;
	}
	
	public void OnCursorExit()
	{
		haveCursor = false;
	}
	
	public void OnCursorDown()
	{
		// Sent even when message is empty; RiftTestActor ignores empty messages.
		iconColor = RiftTestModalGlobals.main.iconColorDown;
		modal.CallDelegate(message);
	}
}
