using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Drives the single dialog box. It types lines, scrolls overflow off the top, grows the box and
/// shows option buttons.
/// </summary>
public class DialogDisplay : MonoBehaviour {

	public static DialogDisplay main;
	public static float newLineDelay = .3f;

	public string customDisplayLayer = string.Empty;

	public Vector3 focalPoint;

	public bool updatePositionConstantly;

	// The current count of passed-in text lines
	private int currentTextLines = 0;

	// The default count of lines to display
	private int defaultMaxDialogRows = 6;

	// Minimum number of lines of the dialog box regardless of how many are supplied
	private int maxDialogRows;

	private float textPixelPadding = 32f;

	// Instance of the universal, physical dialog box
	private DialogBox dialogBox;

	// All of the TextRenderers that make up lines of text within the dialog box
	private List<DialogDisplayLine> lines;

	// All of the buttons shown in the dialog box (displayed after lines have once been a part of the box)
	private List<DialogDisplayButton> buttons;

	// Tracker for how many lines have been displayed yet are no longer to prevent jitters when they are deleted
	private int excessLines;

	// When lines are deleted, keep track of how many they used to take up so that it can all be added later
	private int deletedLinesMakeup;

	// If we should position the dialog in screen space or game space
	private bool positionInScreenSpace;

    [NonSerialized]
	[HideInInspector]
	public Action clickAnywhereAction;

    // Extra head room so you don't get banding
    private float extraTextHeadroom
    {
        get
        {
            return  4f / Camera.main.pixelHeight;
        }
    }

	void Awake () {
		// Only the first instance becomes main; later instances still run but can't be reached
		// through it.
		if (!main) {
			main = this;
		}

		lines = new List<DialogDisplayLine>() ;
		buttons = new List<DialogDisplayButton> ();
	}

	private Vector2 TextBoxPadding {
		get {
			return new Vector2(textPixelPadding / Camera.main.pixelWidth, textPixelPadding / Camera.main.pixelHeight);
		}
	}

	// Use this for initialization
	void Start () {
        dialogBox = GUIManager.CreateDialogBox(customDisplayLayer);
		dialogBox.Hide ();
	}

	// Update is called once per frame
	void Update () {

		// Advance text of all dialog display lines
		foreach (DialogDisplayLine line in lines) {
			line.AdvanceText();
		}

		// First check if all text has been displayed
		bool allComplete = true;
		// AdvanceText stops at the first unfinished button, so buttons type out in order. They are
		// activated on the first frame in which none is still typing.
		foreach (DialogDisplayButton btn in buttons) {
			if (btn.AdvanceText()) {
				allComplete = false;
				break;
			}
		}
		if (allComplete) {
			foreach (DialogDisplayButton btn in buttons) {
				btn.Activate();
			}
		}

		// Reposition lines then proceed...
		RePositionDialogLines();

		// Go through each line seeing if it fell off of the dialog box
		List<DialogDisplayLine> destroyLines = new List<DialogDisplayLine>();
		foreach (DialogDisplayLine line in lines) {

			// A line is removed once its bottom edge has scrolled above the box top. Its line
			// count moves to deletedLinesMakeup so the box height never drops.
			if (line.GetTextRenderer ().transform.position.y - (line.GetTextRenderer().LineHeight * line.TotalLineCount) > dialogBox.Top) {
				destroyLines.Add (line);
			}
		}
		foreach (DialogDisplayLine line in destroyLines) {
			deletedLinesMakeup += line.TotalLineCount;
			Destroy (line.GetTextRenderer().gameObject);
			lines.Remove (line);
		}

		// Click anywhere anywhere callback
		if (InputManager.main.CurrentMouseState.justClicked) {
			if (clickAnywhereAction != null) {
				// The action is cleared before it runs, so one click fires it once and the action
				// may set a new one.
				Action tmp = clickAnywhereAction;
				clickAnywhereAction = null;
				tmp();
			}
		}

		// A world-space box follows focalPoint fully, or only horizontally.
		if (!positionInScreenSpace && updatePositionConstantly) {
			dialogBox.SetPositionFromWorld(focalPoint);
		} else if (!positionInScreenSpace) {
			dialogBox.UpdateHorizontalPositionFromWorld(focalPoint);
		}

		// Check if any lines have done callback
		foreach (DialogDisplayLine line in lines) {
			if (line.doCallback) {
				line.textCompleteCallback();
				line.doCallback = false;

				// Only can do one callback per frame
				break;
			}
		}
	}

	public void ShowDialogUI (Vector3 focalPoint, Action onComplete, int lineCount, bool positionInScreenSpace) {
        
        // A lineCount of 0 means the default of 6 rows.
        if (lineCount == 0)
        {
            maxDialogRows = defaultMaxDialogRows;
        }
        else
        {
            maxDialogRows = lineCount;
        }



		dialogBox.Width = GetTargetDialogBoxWidth() + (TextBoxPadding.x * 2);
		dialogBox.Height = GetTargetDialogBoxHeight() + (TextBoxPadding.y * 2);

		StartCoroutine (AnimateShowDialogUI (focalPoint, onComplete, positionInScreenSpace));
	}

	public void DisplayText (string text, Action onCompleteCallback) {
		DialogDisplayLine line = new DialogDisplayLine (text, onCompleteCallback);
        line.GetTextRenderer().SetDisplayLayer(customDisplayLayer);  

        // This holds only the newest line's count, not the total.
        currentTextLines = line.TotalLineCount;

		// The new line is stacked below the lowest existing one.
		line.offset = GetTextBottomOffset();

		lines.Add (line);
		this.RePositionDialogLines (true);
	}

	public void DisplaySingleOption (string label, Action callback, bool clickAnywhere) {
		Action cb = null;
		if (clickAnywhere) {
			// In this case the button gets no click action, and any click clears the buttons and
			// runs the callback.
			clickAnywhereAction = delegate {
				ClearButtons ();
				callback ();
			};
		} else {
			cb = callback;
		}

		ClearButtons ();
		// The label appears all at once after speedScale seconds instead of being typed out.
		StartCoroutine(AddButton (label, cb).DelayedDisplayTextInstantly (BaseDialogDisplayObject.speedScale));
	}

	public void DisplayOptions (List<DialogOption> options, Action<DialogOption> optionClickCallback) {

		ClearButtons ();

		for (int i = 0; i < options.Count; i++) {

			DialogOption option = options[i];

			// Check condition and skip if false
			if (!GameStateManager.main.CheckCondition (option.condition, true)) {
				continue;
			}

			// option is declared inside the loop, so each delegate captures its own option.
			Action callback = delegate {
				ClearButtons();
				// If there is an action, do that instead
				if (option.clickAction != null) {
					option.clickAction();
				} else if (optionClickCallback != null) {
					optionClickCallback(option);
				}
			};

			string actualDisplayedText = DialogLineStyle.ApplyLineStyle (option.style, option.text);
			if (option.speakerName != null) {
				actualDisplayedText =  DialogLineStyle.ApplySpeakerStyle (option.style, option.speakerName.ToUpper()) + actualDisplayedText;
			}

			AddButton(actualDisplayedText, callback);
		}
	}

    public void HideDialogUI()
    {
		ClearButtons ();
		ClearLines ();

		currentTextLines = 0;
		excessLines = 0;
		deletedLinesMakeup = 0;
		maxDialogRows = defaultMaxDialogRows;

		// The counters reset so the next dialog starts at the default size.
		StartCoroutine (dialogBox.AnimateFadeOut(DialogBox.dialogBoxFadeTime));
	}

	public void DisplayTextInstantly (string text) {
		DialogDisplayLine line = new DialogDisplayLine (text, null);
        line.GetTextRenderer().SetDisplayLayer(customDisplayLayer);  

		currentTextLines = line.TotalLineCount;
        
		line.offset = GetTextBottomOffset();
 
		line.DisplayTextInstantly ();
		lines.Add (line);

		this.RePositionDialogLines (true);
	}

	private IEnumerator AnimateShowDialogUI(Vector3 focalPoint, Action onComplete, bool positionInScreenSpace) {

		this.focalPoint = focalPoint;
        
		this.positionInScreenSpace = positionInScreenSpace;
		if (positionInScreenSpace) {
			dialogBox.Position = focalPoint;
		} else {
			dialogBox.SetPositionFromWorld (focalPoint);
		}

		// onComplete runs only after the fade-in finishes.
		yield return StartCoroutine (dialogBox.AnimateFadeIn (DialogBox.dialogBoxFadeTime));
		onComplete ();
	}

	private float GetTextBottomOffset () {
		float lowestValue = 0f;
		foreach (DialogDisplayLine line in lines) {
			if (line.AfterPositionOffset > lowestValue) {
				lowestValue = line.AfterPositionOffset;
			}
		}

		return lowestValue;
	}

	private float GetTargetDialogBoxHeight () {
		// Height is in viewport units. For example, 8 lines with 6 max rows and a line height of
		// 0.04 gives 0.24.
		return (float) Math.Min(GetTotalLineCount(), maxDialogRows) * GetLineHeight();
	}

	private float GetTargetDialogBoxWidth () {
        // For integer width when parsing text
        return DialogManager.MAX_COLUMNS * DialogManager.CHARACTER_WIDTH / Camera.main.pixelWidth;
	}

	private float GetLineHeight () {
		if (lines.Count > 0) {
			return lines[0].GetTextRenderer().LineHeight;
		}

		if (buttons.Count > 0) {
			return buttons[0].GetTextRenderer().LineHeight;
		}

		// With nothing shown, the height becomes zero.
		return 0;
	}

	private int GetTotalLineCount () {

		int count = deletedLinesMakeup;

		foreach (DialogDisplayLine line in lines) {
			count += line.CurrentLineCount;
		}

		count += GetTotalButtonLineCount ();

		return count;
	}

	private int GetTotalButtonLineCount () {
		int count = 0;

		foreach (DialogDisplayButton btn in buttons) {
			count += btn.CurrentLineCount;
		}

		return count;
	}

	private void ClearButtons () {
		foreach (DialogDisplayButton btn in buttons) {
			Destroy (btn.GetTextRenderer().gameObject);
		}

		buttons.Clear ();
	}

	private void ClearLines () {
		foreach (DialogDisplayLine line in lines) {
			Destroy (line.GetTextRenderer().gameObject);
		}
		
		lines.Clear ();
	}

	private DialogDisplayButton AddButton (string label, Action callback) {
		DialogDisplayButton btn =  new DialogDisplayButton (label, null, callback);
        btn.GetTextRenderer().SetDisplayLayer(customDisplayLayer);  
		
		buttons.Add (btn);
		return btn;
	}

	private void RePositionDialogLines (bool snap = false) {

		// Make sure we are not diminishing the size of the dialog box
		maxDialogRows = Math.Max (currentTextLines + GetTotalButtonLineCount (), maxDialogRows);

		dialogBox.Width = GetTargetDialogBoxWidth () + (TextBoxPadding.x * 2);
		float height = GetTargetDialogBoxHeight () + (TextBoxPadding.y * 2);

        // Never shrink the box
        if (height < dialogBox.Height)
        {
            height = dialogBox.Height;
        }
        
		// Height delta
		if (InputManager.main.CurrentMouseState.down) {
			// The height eases toward its target, 8x faster while the mouse is held.
			dialogBox.Height = Mathf.MoveTowards (dialogBox.Height, height, Time.deltaTime * BaseDialogDisplayObject.speedScale * 8f);
		} else {
			dialogBox.Height = Mathf.MoveTowards (dialogBox.Height, height, Time.deltaTime * BaseDialogDisplayObject.speedScale);
		}

		// Determine offset for excess lines
		excessLines = (int) Mathf.Max (excessLines, Math.Max (GetTotalLineCount () - maxDialogRows, 0));
		// For example, 8 lines in 6 rows shifts all text up by 2 line heights.
		float excessOffset = (float)excessLines * GetLineHeight ();

		// Position!
		bool first = true;
		foreach (DialogDisplayLine line in lines) {

            // A lone line is placed directly at the top, and its clip gets extra headroom. This
            // branch leaves first true.
            if (first && lines.Count < 2)
            {
                line.GetTextRenderer().transform.position = new Vector3 (dialogBox.Left + TextBoxPadding.x, dialogBox.Top - TextBoxPadding.y, line.GetTextRenderer().transform.position.z);
                
                line.GetTextRenderer().SetClipHeight(dialogBox.Top - TextBoxPadding.y + extraTextHeadroom);
            }
            else
            {
			    line.UpdatePosition(dialogBox.Left + TextBoxPadding.x, dialogBox.Top - TextBoxPadding.y - line.offset + excessOffset, snap);
                line.GetTextRenderer().SetClipHeight(dialogBox.Top - TextBoxPadding.y);

                first = false;
            }
		}

		float offset = 0;
		foreach (DialogDisplayButton btn in buttons) {

			// If the button is the one and only line of the dialog box, position it immediately and instantly to avoid interpolation bug
			if (first) {
				btn.GetTextRenderer().transform.position = new Vector3 (dialogBox.Left + TextBoxPadding.x, dialogBox.Top - TextBoxPadding.y - GetTextBottomOffset() - offset + excessOffset, btn.GetTextRenderer().transform.position.z);
				// Buttons stack below the text, each by its own line count times the line height.
				offset += ((float)btn.TotalLineCount) * btn.GetTextRenderer().LineHeight;

				first = false;
			} else {
				btn.UpdatePosition(dialogBox.Left + TextBoxPadding.x, dialogBox.Top - TextBoxPadding.y - GetTextBottomOffset() - offset + excessOffset, false);
				offset += ((float)btn.TotalLineCount) * btn.GetTextRenderer().LineHeight;
			}
		}
	}

	public void HideArrow() {
		dialogBox.showArrow = false;

        // The arrow is hidden immediately through the shader alpha, not just by the flag.
        dialogBox.triangle.renderer.material.SetFloat("_Alpha", 0.0f);
	}

	public void ShowArrow() {		
		dialogBox.showArrow = true;
	}
}
