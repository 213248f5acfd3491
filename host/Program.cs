// The start: a console program that plays the Unity player's part. It registers what each scene holds
// (Scenes.cs), loads InitialScene (or the scene named by its argument, as the editor plays the open scene),
// then runs frames and reads typed commands between them.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		// .NET names no MyDocuments folder (an empty path: the save would land in the working folder)
		// until HOME/Documents exists, so the player's documents folder is made first.
		Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
		Scenes.RegisterAll();
		EngineHost.LoadScene(args.Length > 0 ? args[0] : "InitialScene");
		EngineHost.RunFrames(1);
		Console.WriteLine("(commands: click TEXT, key NAME, wait SECONDS, console COMMAND, quit)");
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			if (line == "quit") break;
			try
			{
				Console.WriteLine(Commands.Run(line));
				string actions = Commands.VisibleActions();
				if (actions.Length > 0) Console.WriteLine("actions: " + actions);
				string options = Commands.VisibleOptions();
				if (options.Length > 0) Console.WriteLine("options: " + options);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
				Console.Error.WriteLine(e);
			}
		}
		Console.WriteLine(EngineHost.quitRequested ? "(the game quit)" : "(bye)");
		return 0;
	}
}
