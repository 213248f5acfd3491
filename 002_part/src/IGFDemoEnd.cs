/*
 * Shows three centred headings in turn with blank gaps between, then quits; the sequence takes 18
 * seconds in all.
 */
using UnityEngine;
using System.Collections;

public class IGFDemoEnd : MonoBehaviour
{
	public TextRenderer headingTextRenderer;

	private void Start()
	{
		headingTextRenderer.alignment = TextAlignment.Center;
		headingTextRenderer.anchor = TextAnchor.MiddleCenter;
		StartCoroutine(DisplayText());
	}

	private IEnumerator DisplayText()
	{
		headingTextRenderer.Parse("THIS\u0020IS\u0020THE\nEND\u0020OF\nTHE\u0020DEMO");

		yield return new WaitForSeconds(5f);

		headingTextRenderer.Clear();

		yield return new WaitForSeconds(1f);

		headingTextRenderer.Parse("THANK\u0020YOU\nFOR\u0020PLAYING");

		yield return new WaitForSeconds(4f);

		headingTextRenderer.Clear();

		yield return new WaitForSeconds(1f);

		headingTextRenderer.Parse("ACT\u0020I:\nDECEMBER\u00202012");

		yield return new WaitForSeconds(5f);

		headingTextRenderer.Clear();

		yield return new WaitForSeconds(2f);

		// Application.Quit has no effect when running in the editor.
		Application.Quit();
	}
}
