/*
 * Registers developer console aliases at Awake that give short names to the tram warps, the tram
 * light toggle, Shannon's tram methods on ElkhornMine and a debug camera. Each value names its
 * target in three dot-separated parts, which DeveloperConsole resolves.
 */
using UnityEngine;

public class ElkhornMineConsoleShortcuts : MonoBehaviour 
{

	#region public members

	#endregion

	#region protected members

	protected DeveloperConsole console;
	
	#endregion

	#region public methods

	public void Awake()
	{
		// A DeveloperConsole must sit on the same GameObject, because AddAlias writes into its
		// alias list.
		console = GetComponent<DeveloperConsole>();
		
		AddAlias("TramToCenter", "ElkhornMineTram.ElkhornMineTram.WarpToCenter");
		AddAlias("TramToA", "ElkhornMineTram.ElkhornMineTram.WarpToA");
		AddAlias("TramToB", "ElkhornMineTram.ElkhornMineTram.WarpToB");
		AddAlias("TramToC", "ElkhornMineTram.ElkhornMineTram.WarpToC");
		AddAlias("TramToD", "ElkhornMineTram.ElkhornMineTram.WarpToD");
		AddAlias("TramToE", "ElkhornMineTram.ElkhornMineTram.WarpToE");
		AddAlias("TramToF", "ElkhornMineTram.ElkhornMineTram.WarpToF");
		
		AddAlias("ToggleTramLight", "ElkhornMineTramLight.ElkhornMineTramLight.ToggleLight");
		
		AddAlias("ShannonMountTram", "ElkhornMine.ElkhornMine.ShannonMountTram");
		AddAlias("ShannonUnmountTram", "ElkhornMine.ElkhornMine.ShannonUnmountTram");
		AddAlias("ShannonSnapToTram", "ElkhornMine.ElkhornMine.ShannonSnapToTram");
		
		AddAlias("DebugHelmets", "_Console.ElkhornMineConsoleShortcuts.DebugHelmets");
	}

	#endregion
	
	#region private methods
	
	private void AddAlias(string aliasName, string aliasValue)
	{
		// New entries are appended without checking for an existing alias of the same name.
		DeveloperConsoleAlias newAlias = new DeveloperConsoleAlias();
		newAlias.aliasName = aliasName;
		newAlias.aliasValue = aliasValue;
		console.aliasList.Add(newAlias);
	}
	
	public void DebugHelmets()
	{
		CameraRig.main.Activate("DebugHelmets");
	}

	#endregion
	
}
