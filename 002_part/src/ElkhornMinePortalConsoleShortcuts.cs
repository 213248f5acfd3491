/*
 * Registers console aliases on the DeveloperConsole found on the same object during Awake. Each
 * alias maps a short name to a portal method path, such as SkipToArch. AddAlias relies on
 * GetComponent having found that console.
 */
using UnityEngine;

public class ElkhornMinePortalConsoleShortcuts : MonoBehaviour {

    protected DeveloperConsole console;

    public void Awake() {
        console = GetComponent<DeveloperConsole>();
        AddAlias("SkipToArch", "ElkhornMinePortal.ElkhornMinePortal.SkipToArch");
        AddAlias("CellphoneOn", "ElkhornMinePortal.ElkhornMinePortal.ShannonCellphoneOn");
        AddAlias("CellphoneOff", "ElkhornMinePortal.ElkhornMinePortal.ShannonCellphoneOff");
        AddAlias("TurnOffLights", "ElkhornMinePortal.ElkhornMinePortal.OnShannonTurnOffLights");
    }

    private void AddAlias(string aliasName, string aliasValue) {
        DeveloperConsoleAlias alias = new DeveloperConsoleAlias();
        alias.aliasName = aliasName;
        alias.aliasValue = aliasValue;
        console.aliasList.Add(alias);
    }

}
