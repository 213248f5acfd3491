using UnityEngine;
using System.Collections.Generic;

public class GameNoteTextLine {
	public string text;
	public string condition;
}

// Game notes
public class GameNote {
	public string name;
	public List<GameNoteTextLine> textLines;
	
	public string condition;
	public string act;
	
	// Concatenated text of all matching conditions, with a newline break after each line
	public string Text {
		get {
			string text = string.Empty;
			foreach(GameNoteTextLine l in textLines) {
				if(GameStateManager.main.CheckCondition(l.condition, true)) {
					text += l.text + "\n\n";
				}
			}
			return text.Trim();
		}
	}
}
