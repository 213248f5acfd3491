/*
 * Runs a branching conversation loaded from an XML asset: scenes are parsed into a name-keyed
 * table, play begins at the "intro" scene, and each scene shows its condition-filtered lines one
 * at a time before offering options, moving to a next scene, or showing an end button. Control
 * passes through callbacks handed to DialogDisplay, so LoadScene, DisplayNextLine and DoEndOfScene
 * call each other asynchronously. They share the last speaker name, the current end-button text
 * and the conversation-wide ending events. One instance is kept in the static main field, which
 * the static entry points rely on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

public class DialogManager : MonoBehaviour
{	
	public static DialogManager main;
	
	public static string FIRST_SCENE_NAME = "intro";
	public static string END_SCENE_NAME = "end";
	
	public static string DEFAULT_END_BUTTON_TEXT = "———×———";
	public static string DEFAULT_MORE_BUTTON_TEXT = "...";

	public static string TRAVEL_SCENE_PREFIX = "travel:";
	
	/// <summary>
	/// These are reassigned by SetMaxColumns, so the initial value only holds until Start runs.
	/// </summary>
	public static int MAX_COLUMNS = 61;
	public static int CHARACTER_WIDTH = 16;

	public bool debugTestDialog;
	
	[HideInInspector] public DialogDisplay dialogDisplay;

	[HideInInspector] public bool dialogRunning;
	
	public Vector3 defaultScreenSpacePosition = new Vector3(0.5f, 0.5f, 0.0f);

	/// <summary>
	/// Rebuilt for each conversation by LoadConversation; keyed by the scene's name attribute.
	/// </summary>
	private Dictionary<string, DialogScene> scenes;
	
	/// <summary>
	/// Stored uppercased by GetSpeakerLabel, so a repeated speaker on consecutive lines gets a
	/// label only once.
	/// </summary>
	private string lastSpeakerName;

	private string endingEvent = string.Empty;
	private List<DialogAudioFadeEvent> endingAudioFadeEvents;

	void Awake()
	{
		// A second instance throws here instead of replacing main.
		if(main)
		{
			throw new Exception("You should only have one DialogManager component in a scene.");
		}
		
		main = this;
	}

	void Start()
	{
		// Runs again at every conversation start, so a change in screen width is picked up between
		// conversations.
		SetMaxColumns();
		
		dialogDisplay = GetComponent<DialogDisplay>();
		
		if(debugTestDialog)
		{
			StartCoroutine(TestDialog());
		}
		
		DebugManager.main.AddKey(KeyCode.End, DebugEndConversation);
	}
	
	private void SetMaxColumns()
	{
		// For example, a screen 1280 pixels wide gives 61 columns, and one 1024 pixels wide gives
		// 41.
		if(Screen.width >= 1152)
		{
			MAX_COLUMNS = 61;
		}
		else
		{
			MAX_COLUMNS = 41;
		}
	}
	
	/// <summary>
	/// Set from the most recently loaded real scene, so a jump to "end" reuses the previous scene's
	/// end text.
	/// </summary>
	private string endButtonText = string.Empty;
	
	private void LoadConversation(TextAsset conversationXmlFile)
	{
		// Replacing the table means scenes from an earlier conversation can never be reached from
		// a new one.
		scenes = new Dictionary<string, DialogScene>();
		
		XmlDocument conversationDoc = new XmlDocument();
		conversationDoc.LoadXml(conversationXmlFile.text);
		
		if(conversationDoc.DocumentElement.Attributes["endingEvent"] != null)
		{
			endingEvent = conversationDoc.DocumentElement.Attributes["endingEvent"].Value;
		}
		else
		{
			endingEvent = string.Empty;
		}
		
		endingAudioFadeEvents = new List<DialogAudioFadeEvent>();
		
		foreach(XmlNode endingAudioEventsNode in conversationDoc.DocumentElement.SelectNodes("endingAudioEvents"))
		{
			foreach(XmlNode audioFadeNode in endingAudioEventsNode.SelectNodes("audioFade"))
			{
				endingAudioFadeEvents.Add(DialogAudioFadeEvent.FromXmlNode(audioFadeNode));
			}
		}

		foreach(XmlNode sceneNode in conversationDoc.DocumentElement.SelectNodes("scene"))
		{
			DialogScene newScene = DialogScene.FromXmlNode(sceneNode);
			
			// Duplicate scene names throw here rather than letting the later scene silently
			// overwrite the earlier one.
			if(scenes.ContainsKey(newScene.name))
			{
				throw new Exception("Duplicate scene name: "+newScene.name);
			}
			
			scenes[newScene.name] = newScene;
		}
		
		if(!scenes.ContainsKey(FIRST_SCENE_NAME))
		{
			throw new Exception("Every conversation must have a '"+FIRST_SCENE_NAME+"' scene.");
		}
	}
	
	private void StartConversation(Vector3 focalPoint, int lineCount, bool positionInScreenSpace)
	{
		Cursor.main.EnterScreenSpace();

		dialogRunning = true;
		SetMaxColumns();
		
		dialogDisplay.ShowDialogUI(
			focalPoint,
			delegate {
				// The first scene loads only after the display finishes showing its UI, and
				// "start-conversation" fires after that scene's commands and its first line have
				// begun.
				LoadScene(FIRST_SCENE_NAME);
				EventManager.TriggerEvent("start-conversation");
			},
			lineCount,
			positionInScreenSpace
		);
	}
	
	private void ShowEndButton()
	{
		dialogDisplay.DisplaySingleOption(
			endButtonText,
			delegate {
				EndConversation();
				InputManager.main.UnClickMouse();
			},
			true
		);
	}
	
	private void LoadScene(string sceneName)
	{
		if(sceneName == END_SCENE_NAME)
		{
			ShowEndButton();
			return;
		}
		
		// For example, "travel:harbor" becomes the destination "harbor". Replace removes every
		// occurrence of the prefix, not only the leading one.
		if(sceneName.StartsWith(TRAVEL_SCENE_PREFIX))
		{
			string destinationSceneName = sceneName.Replace(TRAVEL_SCENE_PREFIX, string.Empty);
			
			List<DialogOption> options = new List<DialogOption>();
			DialogOption newOption = new DialogOption("(travel)", sceneName);
			options.Add(newOption);
			
			dialogDisplay.DisplayOptions(options, delegate (DialogOption option) {
				
				EndConversation();
				
				InputManager.main.UnClickMouse();
				
				SceneChangeManager.main.TravelToScene(destinationSceneName, true, true, true);
			});
			
			return;
		}

		if(!scenes.ContainsKey(sceneName))
		{
			throw new Exception("No such scene "+sceneName);
		}
		
		DialogScene scene = scenes[sceneName];
		endButtonText = TextUtils.PadToCenter(scene.endText, MAX_COLUMNS, null);
		
		// The goto target is chosen before this scene's setGameVar commands run, so goto
		// conditions see the variable values from before the scene. The scene's side effects still
		// run even when it immediately redirects.
		string gotoScene = scene.GetGotoScene();
		
		scene.SetGameVars();
		scene.TriggerEvents();
		scene.TriggerAudioEvents();
		
		if(gotoScene != null)
		{
			LoadScene(gotoScene);
			return;
		}
		
		// Line conditions are checked once, when the scene loads, so variables changed while its
		// lines play do not alter which lines appear.
		Queue<DialogLine> dialogLineQueue = new Queue<DialogLine>(
			scene.lines.Where(
				delegate(DialogLine line) { 
					return GameStateManager.main.CheckCondition(line.condition, true);
				}
			)
		);
		
		DisplayNextLine(dialogLineQueue, scene);
	}
	
	private void EndConversation()
	{
		Cursor.main.ExitScreenSpace();

		EventManager.TriggerEvent("end-conversation");
		
		dialogRunning = false;
		
		dialogDisplay.HideDialogUI();
		
		lastSpeakerName = string.Empty;
		
		// Ending audio fades and ending events run after the UI is hidden and after
		// "end-conversation" has fired.
		foreach(DialogAudioFadeEvent fadeEvent in endingAudioFadeEvents)
		{
			fadeEvent.Run();
		}
		
		if(endingEvent != string.Empty)
		{
			// The attribute is a comma-separated list, and the entries are not trimmed. For
			// example, "a,b" fires "a" then "b", while "a, b" fires "a" and " b".
			foreach(string e in endingEvent.Split(','))
			{
				EventManager.TriggerEvent(e);
			}
		}
	}
	
	private string GetSpeakerLabel(string speakerName, string style)
	{
		// A line with no speaker clears the remembered speaker, so the next named speaker always
		// gets a label.
		if(speakerName == null)
		{
			lastSpeakerName = null;
			return string.Empty;
		}
		
		speakerName = speakerName.ToUpper();
		
		if(speakerName == lastSpeakerName)
		{
			return string.Empty;
		}
		else
		{
			lastSpeakerName = speakerName;
			return DialogLineStyle.ApplySpeakerStyle(style, speakerName);
		}
	}
	
	/// <summary>
	/// Takes lines from a queue shared across the whole chain of display callbacks. Each callback
	/// either calls this method again, shows a "..." button that calls it, or ends the scene.
	/// </summary>
	private void DisplayNextLine(Queue<DialogLine> lines, DialogScene scene)
	{
		if(lines.Count == 0)
		{
			DoEndOfScene(scene);
			return;
		}
		
		DialogLine currentLine = lines.Dequeue();
		// The speaker label is prefixed after styling, so the asterisks in a default-style label
		// are never rewritten as a marked span.
		string text = DialogLineStyle.ApplyLineStyle(currentLine.style, currentLine.body);
		
		if(currentLine.speakerName != null)
		{
			text = GetSpeakerLabel(currentLine.speakerName, currentLine.style) + text;
		}
		
		// A line's event fires when the line starts displaying, not when it finishes.
		if(currentLine.eventToTrigger != string.Empty)
		{
			EventManager.TriggerEvent(currentLine.eventToTrigger);
		}
		
		dialogDisplay.DisplayText(
			text,
			delegate {
				DialogLineStyle.TriggerLineEndEvent(currentLine.style);
				// When the last line finishes, the scene ends at once, even if that line pauses.
				// Any pause on the final line is handled in DoEndOfScene.
				if(lines.Count == 0)
				{
					DoEndOfScene(scene);
				}
				else if(currentLine.pause)
				{
					dialogDisplay.DisplaySingleOption(
						TextUtils.PadToCenter(DEFAULT_MORE_BUTTON_TEXT, MAX_COLUMNS, null), 
						delegate {
							DisplayNextLine(lines, scene);
						},
						true
					);
				}
				else
				{
					DisplayNextLine(lines, scene);
				}
			}
		);
	}

	private void DoEndOfScene(DialogScene scene, bool overrideWait = false)
	{
		// When waiting, a listener re-enters this method with overrideWait set, and the options or
		// next scene are shown only after that event fires.
		if(scene.waitForEvent != null && !overrideWait)
		{
			EventManager.AddEventListener(
				scene.waitForEvent, 
				delegate { DoEndOfScene(scene, true); }, 
				true
			);
			return;
		}

		// Options are offered if at least one passes its condition. Otherwise the scene falls
		// through to nextScene, and if it has neither, nothing further is shown.
		if(AnyValidOptions(scene.options))
		{
			dialogDisplay.DisplayOptions(scene.options, delegate(DialogOption option) {
				
				string speakerNameAndInsertedText; 
				
				// An insertedText attribute replaces the echoed option text entirely, and an empty
				// one echoes nothing. The speaker name is stored as given, without uppercasing.
				if(option.insertedText != null)
				{
					if(option.speakerName != null)
					{
						lastSpeakerName = option.speakerName;
					}
					else
					{
						lastSpeakerName = string.Empty;
					}
					
					if(option.insertedText == string.Empty)
					{
						speakerNameAndInsertedText = string.Empty;
					}
					else
					{
						speakerNameAndInsertedText = option.insertedText+"\n\n";
					}
				}
				else
				{
					string processedText = DialogLineStyle.ApplyLineStyle(option.style, option.text);
					speakerNameAndInsertedText = GetSpeakerLabel(option.speakerName, option.style) + processedText+"\n\n";
				}
				
				if(speakerNameAndInsertedText != string.Empty)
				{
					dialogDisplay.DisplayTextInstantly(speakerNameAndInsertedText);
				}
				
				if(option.variableChange != null)
				{
					option.ApplyVariableChange();
				}
				
				// The option's event fires after the next scene has been loaded, so it follows
				// that scene's commands and its first line's event.
				LoadScene(option.gotoSceneName);
				
				if(option.eventName != null)
				{
					EventManager.TriggerEvent(option.eventName);
				}
				
				InputManager.main.UnClickMouse();
			});
		}
		else if(scene.nextScene != null)
		{
			if(scene.nextScene == END_SCENE_NAME)
			{
				ShowEndButton();
			}
			else if(scene.lines.Count > 0 && scene.lines.Last().pause)
			{
				dialogDisplay.DisplaySingleOption(
					TextUtils.PadToCenter(DEFAULT_MORE_BUTTON_TEXT, MAX_COLUMNS, null), 
					delegate {
						LoadScene(scene.nextScene);
					},
					true
				);
			}
			else
			{
				// Waiting one frame before moving to the next scene avoids recursing straight from
				// the display callback into the next scene's load.
				StartCoroutine(TimeUtils.DelayOneFrame(delegate { LoadScene(scene.nextScene); }));
			}
		}
	}
	
	private void DebugEndConversation()
	{
		if(!dialogRunning) return;
		
		// Clears the display's click-anywhere callback before ending, so an interrupted line does
		// not continue after the conversation closes.
		dialogDisplay.clickAnywhereAction = null;
		EndConversation();
	}
	
	private bool AnyValidOptions(List<DialogOption> options)
	{
		if(options.Count == 0) return false;
		
		foreach(DialogOption option in options)
		{
			if(GameStateManager.main.CheckCondition(option.condition, true)) return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Needs main to be set by Awake and dialogDisplay by Start, because it reaches both through
	/// the static instance.
	/// </summary>
	public static void LoadAndStartConversation(
		TextAsset conversationXmlFile,
		Vector3 focalPoint,
		int dialogLineCount = 0,
		bool positionInScreenSpace = false,
		bool hideArrow = false)
	{
		if(hideArrow)
		{
			main.dialogDisplay.HideArrow();
		}
		else
		{
			main.dialogDisplay.ShowArrow();
		}
		
		main.LoadConversation(conversationXmlFile);
		main.StartConversation(focalPoint, dialogLineCount, positionInScreenSpace);
	}
	
	public static void SetFocalPoint(Vector3 p)
	{
		// Does nothing if called before Start has found the DialogDisplay.
		if(main.dialogDisplay == null) return;
		main.dialogDisplay.focalPoint = p;
	}
	
	private IEnumerator TestDialog ()
	{
		// Waits one frame so the other managers' Start methods have run before the test
		// conversation begins.
		yield return null;
		
		Actor.suppressAll = true;
		
		if(Marker.main != null)
		{
			Marker.main.Stop();
			Marker.main.Lock();
		}

		LoadAndStartConversation((TextAsset)Resources.Load("TestConversation"), new Vector3(0.5f, 0.5f, 0.0f), 0, true);

		// The listener restores the marker and actors when the test conversation ends.
		EventManager.AddEventListener(
			"end-conversation",
			delegate
			{
				if(Marker.main != null)
				{
					Marker.main.Unlock(false);
				}

				Actor.suppressAll = false;
			},
			false
		);
		
		yield return null;
	}
}
