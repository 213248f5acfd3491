using System;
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
	protected readonly string home;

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

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(home, true); } catch (IOException) { }
	}

	/// <summary>Builds a level's managers (act set), runs it to its first frames.</summary>
	protected GameObject Level(GameStateManager.Act act = GameStateManager.Act.ActOne)
	{
		var root = Scenes.Managers(act);
		root.SetActive(true);
		EngineHost.RunFrames(2);
		return root;
	}

	protected static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Scenes.Make(name, parent).AddComponent<T>();
	}

	protected static void Wait(float seconds)
	{
		EngineHost.RunSeconds(seconds);
	}

	protected string SaveFileText()
	{
		return File.ReadAllText(Path.Combine(SaveGame.GetSaveFolder(), "save.krz"));
	}
}
