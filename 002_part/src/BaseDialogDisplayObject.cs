/*
 * Reveals a dialog string into a TextRenderer supplied by a subclass, either one character at a
 * time or all at once, and moves that renderer toward a target position. AdvanceText is meant to
 * run once per frame. When it finishes it only raises doCallback, and DialogDisplay later invokes
 * textCompleteCallback, while the instant paths call the callback directly. The line-count and
 * offset properties let the owner stack objects vertically and size the box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class BaseDialogDisplayObject {

	protected TextRenderer textRenderer;

	private string currentText = string.Empty;

	private int textIndex;
	private float timer;
	private bool positionInitialized;

	public float offset;
	public string text;
	public bool textComplete;
	public bool doCallback;

	/// <summary>
	/// Seconds before the first character, read from GameSettings at construction; AdvanceText
	/// recomputes it after every character.
	/// </summary>
	private float timeToNextCharacter = 1f / GameSettings.main.DialogCharactersPerSecond;
	public Action textCompleteCallback;

	protected Dictionary<char, float> specialCharacterDelays;
	protected List<char> specialSentenceEndingCharacters;

	public static float speedScale = 0.2f;

	/// <summary>
	/// Pause multipliers scale the per-character delay: at 20 characters per second a '.' waits
	/// 0.05 + 10 × 0.05 = 0.55 s, while a closing ')' or '"' carries the pause of the character
	/// before it.
	/// </summary>
	public BaseDialogDisplayObject () {
		specialCharacterDelays = new Dictionary<char, float> ();
		specialCharacterDelays ['.'] = 10f;
		specialCharacterDelays ['?'] = 10f;
		specialCharacterDelays ['!'] = 10f;
		specialCharacterDelays [','] = 10f;
		specialCharacterDelays [';'] = 3f;

		specialSentenceEndingCharacters = new List<char>();
		specialSentenceEndingCharacters.Add(')');
		specialSentenceEndingCharacters.Add('"');
	}

	public virtual TextRenderer GetTextRenderer () {
		return textRenderer;
	}

	public void DisplayTextInstantly () {
		TextRenderer tr = GetTextRenderer ();
		tr.Clear();
		tr.Parse (text);

		currentText = text;
		textComplete = true;
		if (textCompleteCallback != null) {
			textCompleteCallback ();
		}

	}

	/// <summary>
	/// The renderer and text are captured now, so later changes to text do not affect what is shown
	/// after the delay.
	/// </summary>
	public IEnumerator DelayedDisplayTextInstantly(float delay) {
		TextRenderer tr = GetTextRenderer ();
		string txt = text;
		return TimeUtils.Delay (delegate {
			if (tr != null) {
				tr.Clear();
				tr.Parse (txt);

				currentText = txt;
				textComplete = true;
				if (textCompleteCallback != null) {
					textCompleteCallback ();
				}
			}
		}, delay);
	}

	// Returns true as long as it has more text to react
	public bool AdvanceText () {

		if (textComplete) {
			return false;
		}

		timer += Time.deltaTime;
		// Several characters can be emitted in one frame when deltaTime covers more than one
		// delay.
		while (timer >= timeToNextCharacter) {
			timer -= timeToNextCharacter;

			// See if we are done
			if (textIndex > text.Length - 1) {
				textComplete = true;
				if (textCompleteCallback != null) {
                    doCallback = true;
				}
				return true;
			}

			char c = text [textIndex];

			// Push that character to the text renderer
			GetTextRenderer().Parse(c.ToString());

			currentText += c.ToString();
			textIndex ++;

			float cps = 1f / GameSettings.main.DialogCharactersPerSecond;

			// If we have the mouse down, display even faster
			if (InputManager.main.CurrentMouseState.down) {
				cps = cps * 0.125f;
			}

			timeToNextCharacter = cps;

			// Make special exception for certain characters (ex: pauses after ".")
			char previousChar = '\0';
			// textIndex already points past c, so textIndex - 2 is the character before c.
			if (textIndex > 1) {
				previousChar = text [textIndex - 2];
			}

			char nextChar = '\0';
			if (textIndex < text.Length) {
				nextChar = text [textIndex];
			}

			if (specialCharacterDelays.ContainsKey (c) && !specialSentenceEndingCharacters.Contains(nextChar)) {
				timeToNextCharacter += cps * specialCharacterDelays [c];
			}

			// Characters such as ')' and '"' don't always follow a delayable character
			if (specialSentenceEndingCharacters.Contains (c) && specialCharacterDelays.ContainsKey (previousChar)) {
				timeToNextCharacter += cps * specialCharacterDelays[previousChar];
			}

			// Tags do not take up any display time (speed)
			if (GetTextRenderer().IsToken(c)) {
				// A zero delay lets the loop go straight on to the next character in the same
				// frame.
				timeToNextCharacter = 0;
			}
		}

		return true;
	}

	public void UpdatePosition (float targetX, float targetY, bool snap = false) {

		Vector3 pos = GetTextRenderer().transform.position;

		// The first call or a snap jumps straight to the target; after that the text only rises,
		// at speedScale units per second, or eight times that while the mouse is held.
		if (positionInitialized && !snap) {
			// Do not let it move down
			if (targetY < pos.y) {
				targetY = pos.y;
			}

			if (InputManager.main.CurrentMouseState.down) {
				targetY = Mathf.MoveTowards(pos.y, targetY, Time.deltaTime * speedScale * 8f);
			} else {
				targetY = Mathf.MoveTowards(pos.y, targetY, Time.deltaTime * speedScale);
			}
		} else {
			positionInitialized = true;
		}

		Vector3 finalPosition = new Vector3 (targetX, targetY, pos.z);
		GetTextRenderer ().transform.position = finalPosition;
	}

	public float AfterPositionOffset {
		get {
			return offset + GetTextRenderer ().LineHeight * TotalLineCount;
		}
	}

	public int TotalLineCount {
		get {
			// Without this check, Split on an empty string would report one line.
			if (text.Length == 0) {
				return 0;
			}

			return text.Split ('\n').Length;
		}
	}

	public int CurrentLineCount {
		get {
			if (textComplete) {
				return TotalLineCount;
			} else {

				// Reply so user does not have to advance off of first line
				if (currentText.Length == 0) {
					return 0;
				}

				return  currentText.Split ('\n').Length;
			}
		}
	}
}
