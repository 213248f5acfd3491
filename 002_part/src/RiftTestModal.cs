/*
 * Fades a modal in and out by easing a shared alpha toward a target and writing it to every child
 * renderer's _Alpha, at five units per second, so a full fade takes 0.2 seconds. Show and Hide
 * only set the target. Child actions register in the actions list, and their messages go to the
 * delegate object as OnModalAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class RiftTestModal : MonoBehaviour {
	[HideInInspector]
	public List<RiftTestModalAction> actions;
	
	protected float alpha;
	protected float targetAlpha;
	
	
	/// <summary>
	/// Collected once in Start, so renderers added later are not faded.
	/// </summary>
	protected Renderer[] renderers;
	protected bool renderersEnabled;
	protected GameObject delegateObject;
	
	public void Start()
	{
		renderers = GetComponentsInChildren<Renderer>();
		// RiftTestModalAction adds itself here in its own Start, which may run first.
		if (actions == null)
			actions = new List<RiftTestModalAction>();
	}
	
	public void Update()
	{
		alpha = Mathf.MoveTowards(alpha, targetAlpha, Time.deltaTime * 5.0f);
		
		// Renderers stay on during a fade-out and switch off only when alpha reaches exactly zero.
		renderersEnabled = alpha > 0.0f;
		foreach (var renderer in renderers) {
			renderer.enabled = renderersEnabled;
			renderer.material.SetFloat("_Alpha", alpha);
		}
	}
	
	public void Show()
	{
		targetAlpha = 1.0f;
	}
	
	public void Hide()
	{
		targetAlpha = 0.0f;
	}
	
	public void SetDelegate(GameObject obj)
	{
		delegateObject = obj;
	}
	
	/// <summary>
	/// Drops the message when no delegate is set, and sends without error when the delegate has no
	/// handler.
	/// </summary>
	public void CallDelegate(string message)
	{
		if (delegateObject != null) {
			delegateObject.SendMessage("OnModalAction", message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
