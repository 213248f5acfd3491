/*
 * Holds a dialog jump target read from XML: sceneName is required, while condition stays null when
 * its attribute is missing.
 */
using UnityEngine;
using System.Xml;

public class DialogGotoCommand {

	public string sceneName;
	public string condition;

	public DialogGotoCommand (string sceneName) {
		this.sceneName = sceneName;
	}

	public static DialogGotoCommand FromXmlNode (XmlNode gotoNode) {
		DialogGotoCommand gotoCommand = new DialogGotoCommand (gotoNode.Attributes ["sceneName"].Value);

		if (gotoNode.Attributes ["condition"] != null) {
			gotoCommand.condition = gotoNode.Attributes ["condition"].Value;
		}

		return gotoCommand;
	}


}
