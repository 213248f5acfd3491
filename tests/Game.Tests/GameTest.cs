using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the host: a fresh stand-in engine with the host's scenes and prefabs registered, and
/// HOME pointed at a temporary folder for the save and settings files.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string home;

	protected GameTest()
	{
		home = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(home);
		Environment.SetEnvironmentVariable("HOME", home);
		// MyDocuments is an empty path (the working folder) until HOME/Documents exists.
		Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
		EngineHost.Reset();
		GameSettings._main = null;
		Actor.suppressAll = false;
		Scenes.RegisterAll();
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(home, true); } catch (IOException) { }
	}

	/// <summary>Builds a level's managers (act set), runs it to its first frames.</summary>
	protected static void Level(GameStateManager.Act act = GameStateManager.Act.ActOne)
	{
		Scenes.Managers(act).SetActive(true);
		EngineHost.RunFrames(2);
	}

	protected static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Scenes.Make(name, parent).AddComponent<T>();
	}

	protected static void Wait(float seconds)
	{
		EngineHost.RunSeconds(seconds);
	}

	/// <summary>Runs frames until the condition holds or the seconds are up.</summary>
	protected static void WaitFor(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += 0.1f) Wait(0.1f);
	}

	/// <summary>The names of these events, in the order they fire from now on.</summary>
	protected static List<string> Heard(params string[] names)
	{
		var heard = new List<string>();
		foreach (string name in names)
		{
			string n = name;
			EventManager.AddEventListener(n, () => heard.Add(n));
		}
		return heard;
	}

	protected static string Var(string name)
	{
		return GameStateManager.main.GetGameVar(name).ToString();
	}

	protected string SaveFileText()
	{
		return File.ReadAllText(Path.Combine(SaveGame.GetSaveFolder(), "save.krz"));
	}
}
