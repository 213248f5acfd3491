/*
 * Makes the umbrella button's enabled state drive its renderer and GUITrigger, hides it during
 * conversations, and toggles the umbrella through events when clicked.
 */
using UnityEngine;

public class MuseumUmbrellaAction : MonoBehaviour
{
	public MuseumCharacterUmbrella umbrella;

	[HideInInspector]
	public bool rendererEnabled = false;

	public void Start()
	{
		EventManager.AddEventListener("start-conversation", ()=>{
			// Remembers whether the button was shown, so end-conversation restores that state
			// rather than always showing it.
			rendererEnabled = enabled;
			enabled = false;
		});

		EventManager.AddEventListener("end-conversation", ()=>{
			enabled = rendererEnabled;
		});

		EventManager.AddEventListener("umbrella-disable", ()=>{
			enabled = false;
		});

		EventManager.AddEventListener("umbrella-enable", ()=>{
			enabled = true;
		});
	}

	public void OnEnable()
	{
		renderer.enabled = true;
		GetComponent<GUITrigger>().enabled = true;
	}
	
	public void OnDisable()
	{
		renderer.enabled = false;
		GetComponent<GUITrigger>().enabled = false;
	}

	public void OnCursorEnter()
	{
		// Hover tint; OnCursorExit resets it to white.
		renderer.material.SetColor("_Color", new Color(0, 1f, .53f, 1f));

		Cursor.main.EnterScreenSpace();
	}

	public void OnCursorExit()
	{
		renderer.material.SetColor("_Color", Color.white);
		Cursor.main.ExitScreenSpace();
	}

	public void OnCursorUp()
	{
		// Opens or closes based on the umbrella's current state and saves the result as a string
		// game variable.
		if(umbrella.umbrellaEnabled)
		{
			EventManager.TriggerEvent("umbrella-close");
            GameStateManager.main.SetGameVar("museum-umbrella-is-open", "false", true);
		}
		else
		{
			EventManager.TriggerEvent("umbrella-open");
            GameStateManager.main.SetGameVar("museum-umbrella-is-open", "true", true);
		}
	}
}
