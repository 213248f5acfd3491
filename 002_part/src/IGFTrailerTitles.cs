/*
 * Shows four title cards centred on a text renderer. Each card is parsed and held for two seconds,
 * then cleared for one second before the next. The coroutine ends after the last card, leaving the
 * text blank.
 */
using UnityEngine;
using System.Collections;

public class IGFTrailerTitles : MonoBehaviour
{
	public TextRenderer headingTextRenderer;
	
	void Start()
	{
		this.headingTextRenderer.alignment = TextAlignment.Center;
		this.headingTextRenderer.anchor = TextAnchor.MiddleCenter;

		StartCoroutine(DisplayText());
	}
	
	IEnumerator DisplayText()
	{
		string[] titles = { "KENTUCKY\nROUTE\nZERO", "A\nGAME\nIN\nFIVE\nACTS", "BY\nEXAMPLE\nSTUDIO", "DECEMBER \n2012" };
		int delay = 2;
		int between = 1;
		
		foreach (string title in titles)
		{
			this.headingTextRenderer.Parse(title);
			yield return new WaitForSeconds(delay);
			this.headingTextRenderer.Clear();
			yield return new WaitForSeconds(between);
		}
	}
}
