/*
 * Plain record of one dialog line; FromXmlNode reads optional attributes, applies defaults and
 * passes them to the constructor.
 */
using UnityEngine;
using System.Xml;

public class DialogLine {

	public string speakerName;
	public string body;
	public string condition;
	public string eventToTrigger;
	public string style;

	public bool pause = true;

	public DialogLine (string speakerName, string body, string condition, string eventToTrigger, bool pause, string style) {
		this.speakerName = speakerName;
		this.body = body;
		this.condition = condition;
		this.pause = pause;
		this.eventToTrigger = eventToTrigger;
		this.style = style;
	}

	public static DialogLine FromXmlNode (XmlNode lineNode) {
		// Defaults are a null speaker, an empty condition, event and style, and pause on.
		string speakerName = null;
		string condition = string.Empty;
		string eventToTrigger = string.Empty;
		bool pause = true;
		string style = string.Empty;
		
		if (lineNode.Attributes ["speaker"] != null) {
			speakerName = lineNode.Attributes ["speaker"].Value;
		}

		if (lineNode.Attributes ["condition"] != null) {
			condition = lineNode.Attributes ["condition"].Value;
		}

		if (lineNode.Attributes ["event"] != null) {
			eventToTrigger = lineNode.Attributes ["event"].Value;
		}

		// Only the exact value "false" turns pausing off.
		if (lineNode.Attributes ["pause"] != null && lineNode.Attributes ["pause"].Value == "false") {
			pause = false;
		}

		if (lineNode.Attributes ["style"] != null) {
			style = lineNode.Attributes ["style"].Value;
		}

		// InnerXml keeps any nested markup as raw text in the body.
		return new DialogLine (speakerName, lineNode.InnerXml, condition, eventToTrigger, pause, style);
	}
}
