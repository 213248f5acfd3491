/*
 * Loads game settings in Awake and hides the mouse cursor in Start.
 */
using UnityEngine;

public class InitialSceneSetup : MonoBehaviour
{
	void Awake()
	{
		GameSettings.main.LoadSettings();
	}

	void Start()
	{
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
	}
}
