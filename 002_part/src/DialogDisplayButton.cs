/*
 * Dialog option button that reveals its text like any dialog object but stays unclickable, with
 * its hover colour equal to its normal colour, until Activate swaps in the hover colour and the
 * click action.
 */
using UnityEngine;
using System;

public class DialogDisplayButton : BaseDialogDisplayObject {

	TextRendererButton textRendererButton;
	Action clickAction;

	public DialogDisplayButton(string text, Action textCompleteCallback, Action clickAction) {
		textRendererButton = ((GameObject)GameObject.Instantiate (GUIManager.main.dialogTextRendererButtonPrefab)).GetComponent<TextRendererButton> ();
        textRendererButton.columnWidth = DialogManager.MAX_COLUMNS;

		textRendererButton.TextColor = optionColor;

		// Game variables are substituted before wrapping so the wrap works on the final text;
		// empty labels skip all three steps.
		if (text.Length > 0) {
			text = TextUtils.InterpolateGameVariables(text);
            text = TextUtils.InterpolateGameVariablesFromXml(text);
			text = TextUtils.WrapText (text, DialogManager.MAX_COLUMNS, textRendererButton.FormattingChars);
		}

		this.text = text;

		this.textCompleteCallback = textCompleteCallback;
		this.clickAction = clickAction;

		textRendererButton.HoverColor = optionColor;
		textRendererButton.clickAction = null;
	}


	// Enables the user to respond instead of having to display everything first
	public void Activate () {
		textRendererButton.HoverColor = optionHoverColor;
		textRendererButton.clickAction = clickAction;
	}

	public override TextRenderer GetTextRenderer () {
		return textRendererButton;
	}

	/// <summary>
	/// Field initializers run before the constructor body, so these colours are already set when
	/// the constructor reads them.
	/// </summary>
	private Color optionColor = new Color(0.87f, 0.67f, 0.27f, 1.0f);
	private Color optionHoverColor = new Color (0f, 1f, 0.53f, 1f);
}
