/*
 * Checks the two services every scene depends on. EventManager must deliver a comma-separated
 * trigger to each named listener, and a listener added with true must not run again on a later
 * trigger. GameSettings values saved with SaveSettings must read back the same once the cached
 * instance is cleared.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Events and settings: the parts that every scene rests on.</summary>
public class CoreTests : GameTest
{
	[Fact]
	public void EventsReachEachListenerOfACommaSeparatedName()
	{
		Level();
		var heard = new List<string>();
		EventManager.AddEventListener("a", () => heard.Add("a"));
		EventManager.AddEventListener("b", () => heard.Add("b"), true);
		// "a,b" reaches both listeners. The second trigger of "b" adds nothing, so the listener
		// added with true ran only once.
		EventManager.TriggerEvent("a,b");
		EventManager.TriggerEvent("b");
		Assert.Equal(new[] { "a", "b" }, heard);
	}

	[Fact]
	public void SettingsAreWrittenAndReadBack()
	{
		var settings = GameSettings.main;
		settings.textSpeed = "Sudden";
		settings.volume = 0.25f;
		settings.invertMouse = true;
		settings.vSyncCount = 0;
		settings.cursorSensitivity = 0.5f;
		settings.screenResolutionX = 1024;
		settings.screenResolutionY = 768;
		settings.console = true;
		settings.SaveSettings();
		// Clearing _main makes the following reads go through GameSettings.main again instead of
		// reusing the object just edited.
		GameSettings._main = null;
		Assert.Equal("Sudden", GameSettings.main.textSpeed);
		Assert.Equal(0.25f, GameSettings.main.volume);
		Assert.True(GameSettings.main.invertMouse);
		Assert.Equal(0, GameSettings.main.vSyncCount);
		Assert.Equal(0.5f, GameSettings.main.cursorSensitivity);
		Assert.Equal(1024, GameSettings.main.screenResolutionX);
		Assert.Equal(768, GameSettings.main.screenResolutionY);
		Assert.True(GameSettings.main.console);
	}
}
