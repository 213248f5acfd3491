/*
 * Logs the width and height of the attached GUIText's screen rectangle at start.
 */
using UnityEngine;

public class RemingtonTypewriterTest : MonoBehaviour {
	public void Start()
	{
		var rect = guiText.GetScreenRect();
		Debug.Log(rect.width);
		Debug.Log(rect.height);
	}
}
