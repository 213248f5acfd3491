/*
 * Adds LightsOff and LightsOn console aliases pointing at this component's methods. Those methods
 * find the StorageLighting object and switch the lights. Awake must fetch the DeveloperConsole on
 * the same object before adding the aliases.
 */
using UnityEngine;

public class StorageConsoleShortcuts : MonoBehaviour {

  private DeveloperConsole console;

  public void Awake() {
    this.console = GetComponent<DeveloperConsole>();
    AddAlias("LightsOff", "_Console.StorageConsoleShortcuts.LightsOff");
    AddAlias("LightsOn", "_Console.StorageConsoleShortcuts.LightsOn");
  }

  private void AddAlias(string aliasName, string aliasValue) {
    DeveloperConsoleAlias alias = new DeveloperConsoleAlias();
    alias.aliasName = aliasName;
    alias.aliasValue = aliasValue;
    this.console.aliasList.Add(alias);
  }

  public void LightsOff() {
    // A path starting with "/" searches from the scene root, so StorageLighting must be a root
    // object with exactly that name.
    this.transform.Find("/StorageLighting").GetComponent<StorageLighting>().LightsOff();
  }

  public void LightsOn() {
    this.transform.Find("/StorageLighting").GetComponent<StorageLighting>().LightsOn();
  }
}
