/*
 * Wraps one setGameVar element as a command that DialogScene runs each time its scene loads.
 */
using System.Xml;

public class DialogSetGameVarCommand
{
	public string variableName;
	public string value;

	public DialogSetGameVarCommand(string variableName, string value)
	{
		this.variableName = variableName;
		this.value = value;
	}
	
	public void Run()
	{
		GameStateManager.main.SetGameVar(variableName, value, true);
	}
	
	public static DialogSetGameVarCommand FromXmlNode(XmlNode setGameVarNode)
	{
		// The variable name is validated while the XML is parsed, so a bad name fails at load time
		// rather than mid-conversation.
		GameStateManager.main.ValidateGameVar(setGameVarNode.Attributes["name"].Value);
		
		return new DialogSetGameVarCommand(
			setGameVarNode.Attributes["name"].Value,
			setGameVarNode.Attributes["value"].Value
		);
	}
}
