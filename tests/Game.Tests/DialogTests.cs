/*
 * Drives the dialog system from small inline conversation XML and checks what the player would
 * see. Shown collects on-screen text; Commands.Click picks options and the end button; Var and
 * GameStateManager read and write game variables. Events are collected with Heard in firing order,
 * which several asserts compare exactly. The later tests cover loading errors, condition syntax,
 * styled text layout and text buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Conversations, game variables and conditions, the components that react to events and text
/// rendering.</summary>
public class DialogTests : GameTest
{
	/// <summary>
	/// Position passed to every LoadAndStartConversation call in these tests.
	/// </summary>
	static readonly Vector3 Middle = new Vector3(0.5f, 0.5f, 0);

	/// <summary>The text of each TextRenderer on screen (a dialog line or option each), as the player reads it.</summary>
	static List<string> Shown()
	{
		// Every TextRenderer in the scene, each text trimmed, so asserts can match a whole line or
		// option.
		return UnityEngine.Object.FindObjectsOfType(typeof(TextRenderer)).Cast<TextRenderer>().Select(r => Targets.TextOf(r).Trim()).ToList();
	}

	[Fact]
	public void AConversationShowsItsLinesAndAClickedOptionFollowsItsGoto()
	{
		Level();
		var heard = Heard("asked", "told", "end-conversation");
		// The line reads scene-number, which starts at 1. The hidden option's condition is
		// met-shannon, which is not yet set when the scene opens.
		DialogManager.LoadAndStartConversation(new TextAsset(
			"<conversation><scene name=\"intro\"><line speaker=\"Clerk\" pause=\"false\">Scene {scene-number} starts.</line>" +
			"<option goto=\"ask\" variableChange=\"met-shannon=true\" event=\"asked\">Ask about the mine</option>" +
			"<option goto=\"end\" condition=\"met-shannon\">Hidden option</option></scene>" +
			"<scene name=\"ask\"><setGameVar name=\"scene-number\" value=\"+2\"/><triggerEvent name=\"told\"/>" +
			"<line pause=\"false\">It is closed.</line><option goto=\"end\">Leave</option></scene></conversation>"),
			Middle, 0, true);
		Wait(3);
		// The speaker is upper-cased and prefixed, and {scene-number} is replaced by its value.
		Assert.Contains("CLERK: Scene 1 starts.", Shown());
		Assert.Contains("Ask about the mine", Shown());
		Assert.DoesNotContain("Hidden option", Shown());

		Assert.Equal("(clicked Ask about the mine)", Commands.Click("Ask about the mine"));
		Wait(3);
		// The option's variableChange set met-shannon. The ask scene's "+2" added to scene-number:
		// 1 + 2 = 3.
		Assert.Equal("true", Var("met-shannon"));
		Assert.Equal("3", Var("scene-number"));
		Assert.Contains("It is closed.", Shown());
		// "told", fired inside the ask scene, comes before the option's own "asked" event.
		Assert.Equal(new[] { "told", "asked" }, heard);

		Commands.Click("Leave");
		Wait(2);
		Commands.Click(DialogManager.DEFAULT_END_BUTTON_TEXT);
		Wait(2);
		// Ending the conversation takes two clicks: the Leave option, then the end button, which
		// fires end-conversation and stops the dialog.
		Assert.Equal(new[] { "told", "asked", "end-conversation" }, heard);
		Assert.False(DialogManager.main.dialogRunning);
	}

	[Fact]
	public void SceneCommandsRunBeforeItsLinesAndTravelEndsTheConversation()
	{
		Level();
		var heard = Heard("greeted", "end-conversation", "closed", "locked");
		// endingEvent is comma-separated, so both "closed" and "locked" fire when the conversation
		// ends.
		DialogManager.LoadAndStartConversation(new TextAsset(
			"<conversation endingEvent=\"closed,locked\"><scene name=\"intro\">" +
			"<setGameVar name=\"met-shannon\" value=\"true\"/><triggerEvent name=\"greeted\" condition=\"met-shannon\"/>" +
			"<goto sceneName=\"first\" condition=\"met-shannon\"/><goto sceneName=\"road\"/></scene>" +
			"<scene name=\"first\"><line>First visit.</line></scene>" +
			"<scene name=\"road\"><line pause=\"false\">Back on the road.</line><option goto=\"travel:MarquezFarm\">Drive on</option></scene>" +
			"</conversation>"),
			Middle, 0, true);
		Wait(3);
		// A goto's condition sees the state from before its scene's commands ran.
		Assert.Contains("Back on the road.", Shown());
		// "greeted" is heard, so the triggerEvent's condition saw met-shannon set by the command
		// just before it, unlike the goto's condition.
		Assert.Equal(new[] { "greeted" }, heard);

		Commands.Click("Drive on");
		Wait(1);
		Commands.Click("(travel)");
		// By the time "(travel)" is clicked, end-conversation and then both ending events have
		// fired, in that order, before the level changes.
		Assert.Equal(new[] { "greeted", "end-conversation", "closed", "locked" }, heard);
		Wait(10);
		Assert.Equal("MarquezFarm", EngineHost.loadedLevel);
		// Travel loads the named level and records it in current-scene-name.
		Assert.Equal("MarquezFarm", Var("current-scene-name"));
	}

	[Fact]
	public void AnActorsDialogActionStartsItsConversationWhenItsEventFires()
	{
		Level();
		var clerk = Scenes.Make("Clerk");
		var actor = clerk.AddComponent<Actor>();
		actor.labels = new List<ActorLabel>();
		var talk = clerk.AddComponent<DialogAction>();
		talk.action = "Talk";
		talk.movePlayer = false;
		talk.positionDialogInScreenSpace = true;
		talk.conversation = new TextAsset(
			"<conversation><scene name=\"intro\"><line pause=\"false\">Evening.</line><option goto=\"end\">Bye</option></scene></conversation>");
		var trigger = clerk.AddComponent<TriggerActorAction>();
		// Ties the bell-rang event to the actor's "Talk" action, which the DialogAction above
		// handles.
		trigger.eventName = "bell-rang";
		trigger.actionName = "Talk";
		clerk.SetActive(true);
		Wait(1);

		EventManager.TriggerEvent("bell-rang");
		Wait(3);
		// The actor is current while its conversation runs and is cleared once the end button
		// closes it.
		Assert.Equal(actor, Actor.current);
		Assert.Contains("Evening.", Shown());
		Commands.Click("Bye");
		Wait(1);
		Commands.Click(DialogManager.DEFAULT_END_BUTTON_TEXT);
		Wait(2);
		Assert.Null(Actor.current);
	}

	[Fact]
	public void ABadConversationIsRefusedWhenItLoads()
	{
		Level();
		// Each conversation breaks one rule and is rejected when it loads: the first has no scene
		// named "intro", the second has an option with no goto, and the third sets an undeclared
		// variable. Afterwards no dialog is running.
		Assert.Throws<Exception>(() => DialogManager.LoadAndStartConversation(new TextAsset(
			"<conversation><scene name=\"start\"><line>Hello.</line></scene></conversation>"), Middle, 0, true));
		Assert.Throws<Exception>(() => DialogManager.LoadAndStartConversation(new TextAsset(
			"<conversation><scene name=\"intro\"><option>Nowhere</option></scene></conversation>"), Middle, 0, true));
		Assert.Throws<Exception>(() => DialogManager.LoadAndStartConversation(new TextAsset(
			"<conversation><scene name=\"intro\"><setGameVar name=\"no-such-variable\" value=\"1\"/></scene></conversation>"), Middle, 0, true));
		Assert.False(DialogManager.main.dialogRunning);
	}

	[Fact]
	public void GameVariablesAndConditionsFollowTheirRules()
	{
		Level();
		var state = GameStateManager.main;
		// A prefixed name stays separate from the plain one here: "two:scene-number" becomes 4
		// while "scene-number" stays 1.
		state.SetGameVar("two:scene-number", "4");
		Assert.Equal("1", Var("scene-number"));
		Assert.Equal("4", Var("two:scene-number"));
		state.SetGameVar("scene-number", "+3");
		state.SetGameVar("scene-number", "-1");
		// 1 + 3 - 1 = 3, and the plain name and the "one:" name read the same value.
		Assert.Equal("3", Var("one:scene-number"));
		state.SetGameVar("met-shannon", true);

		// The condition syntax covered: "=" equality, "[gt]" and "[lt]" comparisons, "+" for and,
		// "|" for or, "!" for not, and a variable on the right-hand side (two:scene-number is 4,
		// greater than 3).
		Assert.True(state.CheckCondition("scene-number=3"));
		Assert.True(state.CheckCondition("scene-number[gt]2+met-shannon"));
		Assert.False(state.CheckCondition("scene-number[lt]3+met-shannon"));
		Assert.True(state.CheckCondition("scene-number[lt]3|met-shannon"));
		Assert.False(state.CheckCondition("!met-shannon"));
		Assert.True(state.CheckCondition("two:scene-number[gt]scene-number"));
		// An empty condition with true passed evaluates to true.
		Assert.True(state.CheckCondition("", true));
		// An unknown name throws on read, on write and inside a condition.
		Assert.Throws<Exception>(() => state.GetGameVar("no-such-variable"));
		Assert.Throws<Exception>(() => state.SetGameVar("no-such-variable", "1"));
		Assert.Throws<Exception>(() => state.CheckCondition("no-such-variable"));
	}

	[Fact]
	public void StyledTextLaysOutIntoItsLayersAndWrapsAtItsWidth()
	{
		Level();
		// "*" and "|" mark the styled spans.
		var text = Prefabs.Text<TextRenderer>(Scenes.Make("Sign"), "*", "|");
		text.gameObject.SetActive(true);
		text.SetText(text.Wrap("Equus *Oils* open |all| night", 12));
		// A width of 12 breaks the text into three lines, each keeping its trailing space before
		// the newline.
		Assert.Equal("Equus Oils \nopen all \nnight", Targets.TextOf(text));
		// Layer 0 holds the "*" spans, layer 1 the "|" spans and layer 2 the plain text. Every
		// other character is blanked to a space so the layers line up: "Equus Oils " becomes "
		// Oils " in layer 0.
		Assert.Equal("      Oils \n         \n     ", text.layers[0].guiText.text);
		Assert.Equal("           \n     all \n     ", text.layers[1].guiText.text);
		Assert.Equal("Equus      \nopen     \nnight", text.layers[2].guiText.text);
		// A span nested inside another throws.
		Assert.Throws<TextRendererParseException>(() => text.SetText("*bold |nested| bold*"));
	}

	[Fact]
	public void AClickedTextButtonRunsItsAction()
	{
		Level();
		var button = ((GameObject)UnityEngine.Object.Instantiate(GUIManager.main.dialogTextRendererButtonPrefab)).GetComponent<TextRendererButton>();
		button.columnWidth = 20;
		button.transform.position = new Vector3(0.3f, 0.6f, 0);
		button.SetText("Ring the bell");
		int clicks = 0;
		button.clickAction = () => clicks++;
		Wait(0.5f);
		Commands.Click("Ring the bell");
		// Clicking the button by its text runs clickAction exactly once.
		Assert.Equal(1, clicks);
	}
}
