/*
 * Runs the barricade cutscene. It hides the cursor, keeps the motorcycle unrotated, and moves to
 * the underworld once the truck-stop clip is almost over.
 */
using UnityEngine;

public class BarricadeStaging : MonoBehaviour {
	public Animation barricadeAnimation;
	public Transform motorcycleBody; // don't shake motorcycle
	public Transform motorcycleShadow;
	
	public void Start () {
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
	}
	
	public void Update () {
		if (barricadeAnimation["BarricadeTruckStop"].normalizedTime > 0.95f) {
			GameStateManager.main.SetGameVar("underworld-visited", "true", true);
			SceneChangeManager.main.LoadUnderworld();
		}
	}
	
	public void LateUpdate () {
		// LateUpdate runs after animation, so any rotation animated on these two transforms is
		// cleared each frame.
		motorcycleShadow.localEulerAngles = Vector3.zero;
		motorcycleBody.localEulerAngles = Vector3.zero;
	}
}
