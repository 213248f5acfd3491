/*
 * Sets the dialog text prefabs in GUIManager to the defaults at Start and swaps in the Ezra
 * prefabs when the event named by ezraEventName fires.
 */
using UnityEngine;

public class MuseumTypography : MonoBehaviour
{
	public string ezraEventName;

	public GameObject defaultTextRendererPrefab;
	public GameObject defaultTextRendererButtonPrefab;
	
	public GameObject ezraTextRendererPrefab;
	public GameObject ezraTextRendererButtonPrefab;

	public void Start()
	{
		EventManager.AddEventListener(ezraEventName, OnTalkToEzra);
		GUIManager.main.dialogTextRendererPrefab = defaultTextRendererPrefab;
		GUIManager.main.dialogTextRendererButtonPrefab = defaultTextRendererButtonPrefab;
	}

	/// <summary>
	/// Nothing in this class restores the defaults afterward.
	/// </summary>
	public void OnTalkToEzra()
	{
		GUIManager.main.dialogTextRendererPrefab = ezraTextRendererPrefab;
		GUIManager.main.dialogTextRendererButtonPrefab = ezraTextRendererButtonPrefab;
	}
}
