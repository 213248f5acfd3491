/*
 * Plain dialog text block that instantiates its renderer from the GUIManager prefab and prepares
 * non-empty text by substituting game variables, passing it through TrimLines and wrapping it to
 * DialogManager.MAX_COLUMNS.
 */
using UnityEngine;
using System;

public class DialogDisplayLine : BaseDialogDisplayObject {

	public DialogDisplayLine(string text, Action textCompleteCallback) {
		textRenderer = ((GameObject)GameObject.Instantiate (GUIManager.main.dialogTextRendererPrefab)).GetComponent<TextRenderer> ();
        textRenderer.columnWidth = DialogManager.MAX_COLUMNS;

		if (text.Length > 0) {
			text = TextUtils.InterpolateGameVariables(text);
            text = TextUtils.InterpolateGameVariablesFromXml(text);
            text = TextUtils.TrimLines(text);
			text = TextUtils.WrapText (text, DialogManager.MAX_COLUMNS, textRenderer.FormattingChars);
		}
		
		this.text = text;
		this.textCompleteCallback = textCompleteCallback;
	}
}
