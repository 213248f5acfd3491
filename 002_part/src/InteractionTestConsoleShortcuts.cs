/*
 * On Awake, registers a console alias so that typing MoveShannonToTarget runs the matching
 * InteractionTest method; this needs a DeveloperConsole on the same object.
 */
using UnityEngine;

public class InteractionTestConsoleShortcuts : MonoBehaviour
{
	protected DeveloperConsole console;
	
	public void Awake()
	{
		this.console = this.GetComponent<DeveloperConsole>();
		AddAlias("MoveShannonToTarget", "InteractionTest.InteractionTest.MoveShannonToTarget");
	}

	private void AddAlias(string aliasName, string aliasValue)
	{
		DeveloperConsoleAlias alias = new DeveloperConsoleAlias();
		alias.aliasName = aliasName;
		alias.aliasValue = aliasValue;
		this.console.aliasList.Add(alias);
	}
}
