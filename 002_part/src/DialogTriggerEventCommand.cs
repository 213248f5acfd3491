/*
 * Wraps one triggerEvent element as a command that fires its event when its scene loads and its
 * condition passes.
 */
using System.Xml;

public class DialogTriggerEventCommand
{
	public string eventName;
	public string condition;

	public DialogTriggerEventCommand(string eventName, string condition)
	{
		this.eventName = eventName;
		this.condition = condition;
	}
	
	public void Run()
	{
		if(GameStateManager.main.CheckCondition(condition, true))
		{
			EventManager.TriggerEvent(eventName);
		}
	}
	
	public static DialogTriggerEventCommand FromXmlNode(XmlNode triggerEventNode)
	{
		string eventName = triggerEventNode.Attributes["name"].Value;
		// A missing condition becomes an empty string, not null, and is still passed to
		// CheckCondition.
		string condition = string.Empty;
		
		if(triggerEventNode.Attributes["condition"] != null)
		{
			condition = triggerEventNode.Attributes["condition"].Value;
		}
		
		return new DialogTriggerEventCommand(eventName, condition);
	}
}
