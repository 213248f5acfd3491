/*
 * Holds one parsed conversation scene: its lines, options, goto rules, variable and event
 * commands, audio fades, and the links to what follows. DialogManager runs these pieces in order
 * when the scene loads.
 */
using System.Collections.Generic;
using System.Xml;

class DialogScene
{
	public string name;
	public string nextScene;
	public string endText;
	public string waitForEvent;
	public List<DialogOption> options;
	public List<DialogGotoCommand> gotoCommands;
	public List<DialogSetGameVarCommand> setGameVarCommands;
	public List<DialogTriggerEventCommand> triggerEventCommands;
	public List<DialogLine> lines;
	
	public List<DialogAudioFadeEvent> audioFadeEvents;
	
	/// <summary>
	/// All lists start empty, never null, so a scene with no child elements of a kind simply runs
	/// none.
	/// </summary>
	public DialogScene(string name)
	{
		this.name = name;
		options = new List<DialogOption>();
		gotoCommands = new List<DialogGotoCommand>();
		setGameVarCommands = new List<DialogSetGameVarCommand>();
		triggerEventCommands = new List<DialogTriggerEventCommand>();
		audioFadeEvents = new List<DialogAudioFadeEvent>();
		lines = new List<DialogLine>();
	}
	
	public void SetGameVars()
	{
		foreach(DialogSetGameVarCommand command in setGameVarCommands)
		{
			command.Run();
		}
	}
	
	public void TriggerEvents()
	{
		foreach(DialogTriggerEventCommand command in triggerEventCommands)
		{
			command.Run();
		}
	}
	
	public void TriggerAudioEvents()
	{
		foreach(DialogAudioFadeEvent e in audioFadeEvents)
		{
			e.Run();
		}
	}
	
	/// <summary>
	/// Returns the first goto whose condition passes or that has no condition, so document order
	/// decides priority. It returns null when none apply, and the scene then plays normally.
	/// </summary>
	public string GetGotoScene()
	{
		foreach(DialogGotoCommand gotoCommand in gotoCommands)
		{
			if(gotoCommand.condition != null)
			{
				if(GameStateManager.main.CheckCondition(gotoCommand.condition))
				{
					return gotoCommand.sceneName;
				}
			}
			else
			{
				return gotoCommand.sceneName;
			}
		}
		
		return null;
	}
	
	public static DialogScene FromXmlNode(XmlNode sceneNode)
	{
		// A scene element without a "name" attribute throws here.
		DialogScene d = new DialogScene(sceneNode.Attributes["name"].Value);
		
		if(sceneNode.Attributes["nextScene"] != null)
		{
			d.nextScene = sceneNode.Attributes["nextScene"].Value;
		}
		
		if(sceneNode.Attributes["endText"] != null)
		{
			d.endText = sceneNode.Attributes["endText"].Value;
		}
		else
		{
			// Scenes without endText fall back to the shared default, which DialogManager later
			// pads to center.
			d.endText = DialogManager.DEFAULT_END_BUTTON_TEXT;
		}
		
		if(sceneNode.Attributes["waitForEvent"] != null)
		{
			d.waitForEvent = sceneNode.Attributes["waitForEvent"].Value;
		}

		// Each element type is collected in document order, and lines are later played in that
		// same order.
		foreach(XmlNode option in sceneNode.SelectNodes("option"))
		{
			d.options.Add(DialogOption.FromXmlNode(option));
		}
		
		foreach(XmlNode gotoCommand in sceneNode.SelectNodes("goto"))
		{
			d.gotoCommands.Add(DialogGotoCommand.FromXmlNode(gotoCommand));
		}
		
		foreach(XmlNode setGameVarCommand in sceneNode.SelectNodes("setGameVar"))
		{
			d.setGameVarCommands.Add(DialogSetGameVarCommand.FromXmlNode(setGameVarCommand));
		}
		
		foreach(XmlNode triggerEventCommand in sceneNode.SelectNodes("triggerEvent"))
		{
			d.triggerEventCommands.Add(DialogTriggerEventCommand.FromXmlNode(triggerEventCommand));
		}
		
		foreach(XmlNode dialogLine in sceneNode.SelectNodes("line"))
		{
			d.lines.Add(DialogLine.FromXmlNode(dialogLine));
		}
		
		foreach(XmlNode audioFade in sceneNode.SelectNodes("audioFade"))
		{
			d.audioFadeEvents.Add(DialogAudioFadeEvent.FromXmlNode(audioFade));
		}
		
		return d;
	}
}
