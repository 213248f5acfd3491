/*
 * After a pause shows the title, clears it and loads the act selection level; with pauseLength 2
 * this takes 2 + 2 + 1 = 5 seconds.
 */
using UnityEngine;
using System.Collections;

public class InitialSceneTitleText : MonoBehaviour
{
	public TextRenderer headingTextRenderer;
	public float pauseLength = 2f;
	private GlobalPersistentState gps;

	void Start()
	{
		headingTextRenderer.alignment = TextAlignment.Center;
		headingTextRenderer.anchor = TextAnchor.MiddleCenter;
		StartCoroutine(DisplayText());
	}

	IEnumerator DisplayText()
	{
		yield return new WaitForSeconds(pauseLength);

		headingTextRenderer.Parse("KENTUCKY\nROUTE\nZERO");

		yield return new WaitForSeconds(pauseLength);

		headingTextRenderer.Clear();

		yield return new WaitForSeconds(pauseLength / 2f);

		Application.LoadLevel("ActSelectionScreen");
	}
}
