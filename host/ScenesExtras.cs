// The `_Console` object of each level with console shortcuts, built before what the level's other builders
// (Scenes*.cs) put there.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ScenesExtras
{
	/// <summary>
	/// Each level with console shortcuts, and the builder of its `_Console` object. The shortcuts only add
	/// aliases in Awake, so the console works without the scene's art; the commands that the aliases name
	/// find their objects when the level's staging has them.
	/// </summary>
	public static readonly Dictionary<string, Func<DeveloperConsole>> Consoles = new Dictionary<string, Func<DeveloperConsole>>
	{
		{ "GasStation", Console<GasStationConsoleShortcuts> }, { "MarquezFarm", Console<MarquezFarmConsoleShortcuts> },
		{ "ElkhornMine", Console<ElkhornMineConsoleShortcuts> }, { "ElkhornMinePortal", Console<ElkhornMinePortalConsoleShortcuts> },
		{ "Bureau", Console<BureauConsoleShortcuts> }, { "Storage", Console<StorageConsoleShortcuts> },
		{ "Museum", Console<MuseumConsoleShortcuts> }, { "Forest", Console<ForestKitchenConsoleShortcuts> },
		{ "Distillery", Console<DistilleryConsoleShortcuts> },
	};

	/// <summary>Registered after the other levels' contents: puts the `_Console` object before them.</summary>
	public static void Register()
	{
		foreach (var entry in Consoles)
		{
			Func<DeveloperConsole> console = entry.Value;
			Action contents;
			Scenes.LevelContents.TryGetValue(entry.Key, out contents);
			Scenes.LevelContents[entry.Key] = () => {
				console();
				if (contents != null) contents();
			};
		}
	}

	/// <summary>The `_Console` object: DeveloperConsole, and beside it the shortcuts whose Awake add its aliases.</summary>
	public static DeveloperConsole Console<T>() where T : Component
	{
		var go = Scenes.Make("_Console");
		var console = go.AddComponent<DeveloperConsole>();
		go.AddComponent<T>();
		go.SetActive(true);
		return console;
	}
}
