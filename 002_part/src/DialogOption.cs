/*
 * Holds one dialog choice, parsed from an "option" element or built in code, either with a scene
 * to jump to or with a click action. DialogManager reads its fields when the choice is picked.
 */
using System;
using System.Xml;

public class DialogOption
{
	public string text;
	public string insertedText;
	public string gotoSceneName;
	public string speakerName;
	
	public string condition;
	public string eventName;
	public string variableChange;
	public string style = string.Empty;
	
	public Action clickAction;
	
	public DialogOption(string text, string gotoSceneName)
	{
		this.text = text;
		this.gotoSceneName = gotoSceneName;
	}
	
	public DialogOption(string text, Action clickAction)
	{
		this.text = text;
		this.clickAction = clickAction;
	}
	
	/// <summary>
	/// Only "goto" is required; every other attribute stays null if absent, except style, which
	/// stays empty so line styling leaves the text unchanged.
	/// </summary>
	public static DialogOption FromXmlNode(XmlNode dialogOptionNode)
	{
		if(dialogOptionNode.Attributes["goto"] == null)
		{
			throw new Exception("Option '"+dialogOptionNode.InnerText+"' missing 'goto' attribute.");
		}
		
		// InnerXml is used rather than InnerText, so any markup nested inside the option element
		// is kept in the displayed text.
		DialogOption d = new DialogOption(dialogOptionNode.InnerXml, dialogOptionNode.Attributes["goto"].Value);
		
		if(dialogOptionNode.Attributes["condition"] != null)
		{
			d.condition = dialogOptionNode.Attributes["condition"].Value;
		}
		
		if(dialogOptionNode.Attributes["speaker"] != null)
		{
			d.speakerName = dialogOptionNode.Attributes["speaker"].Value;
		}
		
		if(dialogOptionNode.Attributes["insertedText"] != null)
		{
			d.insertedText = dialogOptionNode.Attributes["insertedText"].Value;
		}
		
		if(dialogOptionNode.Attributes["event"] != null)
		{
			d.eventName = dialogOptionNode.Attributes["event"].Value;
		}
		
		if(dialogOptionNode.Attributes["variableChange"] != null)
		{
			d.variableChange = dialogOptionNode.Attributes["variableChange"].Value;
			
		}
		
		if(dialogOptionNode.Attributes["style"] != null)
		{
			d.style = dialogOptionNode.Attributes["style"].Value;
		}
		
		return d;
	}
	
	public void ApplyVariableChange()
	{
		// For example, "mood=happy" sets "mood" to "happy". Text after a second "=" is dropped,
		// and a change with no "=" throws IndexOutOfRangeException.
		string variableName = variableChange.Split('=')[0];
		string value = variableChange.Split('=')[1];
		GameStateManager.main.SetGameVar(variableName, value, true);
	}
}
