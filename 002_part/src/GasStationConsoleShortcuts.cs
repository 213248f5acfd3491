using UnityEngine;

public class GasStationConsoleShortcuts : MonoBehaviour {
	
	private DeveloperConsole console;
	
	public void Awake() {
		console = GetComponent<DeveloperConsole>();
		
		// Aliases
		AddAlias("SkipToBasement", "GasStation.GasStation.SkipToBasement");
		AddAlias("BasementWarp", "_Console.GasStationConsoleShortcuts.BasementWarp");
		AddAlias("Impulse101", "_Console.GasStationConsoleShortcuts.Impulse101");
	}
	
	private void AddAlias(string aliasName, string aliasValue) {
		DeveloperConsoleAlias alias = new DeveloperConsoleAlias();
		alias.aliasName = aliasName;
		alias.aliasValue = aliasValue;
		console.aliasList.Add(alias);
	}
	
	// Commands
	
	public void Impulse101() {
		// Gives the lamp to Conway without playing Joseph's scene.
		EventManager.TriggerEvent("joseph-hands-light-to-conway");

		GasStationLampAction lampAction = transform.Find("/LampAction").GetComponent<GasStationLampAction>();
		lampAction.enabled = true;
	}

	public void BasementWarp() {
		// This action is actually just the command given by Joseph. Used if developers already have the D20 in their possession.
		EventManager.TriggerEvent("grab-d20");
	}
	
}
