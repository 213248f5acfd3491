/*
 * Registers a developer-console alias named Hypnotize that points at this class's Hypnotize
 * method, which raises the "hypnotize" event that ForestKitchenHypnosis listens for.
 */
using UnityEngine;

public class ForestKitchenConsoleShortcuts : MonoBehaviour 
{
	private DeveloperConsole console;
	
	public void Awake()
	{
		// A DeveloperConsole must sit on the same object, because AddAlias writes into its
		// aliasList.
		console = GetComponent<DeveloperConsole>();
		AddAlias("Hypnotize", "_Console.ForestKitchenConsoleShortcuts.Hypnotize");
	}
	
	private void AddAlias(string aliasName, string aliasValue)
	{
		DeveloperConsoleAlias alias = new DeveloperConsoleAlias();
		alias.aliasName = aliasName;
		alias.aliasValue = aliasValue;
		console.aliasList.Add(alias);
	}

	public void Hypnotize()
	{
		EventManager.TriggerEvent("hypnotize");
	}
}
