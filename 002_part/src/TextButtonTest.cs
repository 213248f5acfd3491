/*
 * Sets up this object's TextRendererButton with column width 8 and the text "Button", and gives it
 * a click action that logs a message.
 */
using UnityEngine;

public class TextButtonTest : MonoBehaviour
{
	private void Start()
	{
		TextRendererButton trb = GetComponent<TextRendererButton>();

		trb.columnWidth = 8;
		trb.Parse("Button");
		trb.clickAction = delegate()
		{
			Debug.Log("da click");
		};
	}
}
