/*
 * Runs the in-game pause screen. When canPause is set, Escape toggles Pause and UnPause, which
 * freeze or restore Time.timeScale, swap the mouse cursor and raise pause events. SetupMenu fills
 * menuMap with named SubMenus. OnGUI draws whichever one currentSubMenu holds, either by calling
 * its renderGUI delegate or by listing its MenuOption buttons. Buttons change screens by
 * reassigning currentSubMenu, and the settings screens write straight to GameSettings.main and
 * save at once. Notes are parsed once from an XML asset in Start and are filtered by act and
 * condition each time the notes screen draws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Xml;

/// <summary>
/// An ugly but effective system for the pause menu.
///
/// There's a root SubMenu. Each SubMenu either renders its own GUI or lists options.
///
/// Choosing an option switches the current SubMenu; going back switches to the root again.
/// </summary>
public class PauseMenu : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to run Awake; later instances never replace it.
	/// </summary>
	public static PauseMenu main;

	public Texture2D blackTexture, transparentTexture;
	/// <summary>
	/// Alpha applied to the black full-screen backdrop drawn behind the menu.
	/// </summary>
	public float backdropAlpha = 0.5f;

	public bool isPaused;

	/// <summary>
	/// Cursor state restored by UnPause; Pause always switches to the system cursor.
	/// </summary>
	public MouseCursorState defaultCursorState = MouseCursorState.GameCursor;

	/// <summary>
	/// Toggled by the disable-save and enable-save events; together with inDialog it decides
	/// whether quitting saves.
	/// </summary>
	public bool canSave = true;
	/// <summary>
	/// When false, Escape neither pauses nor unpauses, but Pause and ShowNotes can still be called
	/// directly.
	/// </summary>
	public bool canPause = true;

	public Font font;
	public TextAsset notesXmlFile;

	/// <summary>
	/// Maps screen names to SubMenus and is filled once by SetupMenu. Looking up a missing key
	/// throws, so every name a button switches to must be added there.
	/// </summary>
	Dictionary<string,SubMenu> menuMap;
	SubMenu currentSubMenu;
	GUIStyle optionStyle, titleStyle, longTextStyle;

	/// <summary>
	/// True between the start-conversation and end-conversation events; it hides the resolution
	/// screen and stops the quit screen from saving.
	/// </summary>
	bool inDialog;

	public bool showNotes = true;
	List<GameNote> notes;
	GameNote currentNote;
	/// <summary>
	/// Set by ShowNotes so the notes screen offers Back to game instead of Back; Pause clears it.
	/// </summary>
	bool notesOnly;

	/// <summary>
	/// Created lazily by PlayTestAudio and reused; stopped when leaving the audio screen or
	/// unpausing.
	/// </summary>
	AudioSource audioTestPlayer;

	/// <summary>
	/// Zero-based page of the resolution list, reset to 0 each time that screen is opened from the
	/// root.
	/// </summary>
	int resolutionListPage = 0;

	TextAsset version;

	/// <summary>
	/// Styles and the menu map are built in Awake, so menuMap is ready before any Start runs and
	/// before Pause or ShowNotes can be called.
	/// </summary>
	void Awake () {
		if(main == null) {
			main = this;
		}

		// font and transparentTexture must already be assigned in the inspector, because the
		// styles take them now and later changes to the fields do not reach the styles.
		optionStyle = new GUIStyle();
		optionStyle.font = font;
		optionStyle.alignment = TextAnchor.MiddleCenter;
		optionStyle.normal = new GUIStyleState();
		// Options use different text colours for normal and hover; both states use the transparent
		// texture, so buttons draw no box.
		optionStyle.normal.textColor = new Color(0.87f, 0.67f, 0.27f, 1.0f);
		optionStyle.normal.background = transparentTexture;
		optionStyle.hover = new GUIStyleState();
		optionStyle.hover.textColor = new Color(0.0f, 1.0f, 0.53f, 1.0f);
		optionStyle.hover.background = transparentTexture;

		titleStyle = new GUIStyle();
		titleStyle.font = font;
		titleStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle.normal = new GUIStyleState();
		titleStyle.normal.textColor = new Color(1.00f, 1.00f, 1.00f, 1.00f);
		titleStyle.normal.background = transparentTexture;

		longTextStyle = new GUIStyle();
		longTextStyle.font = font;
		longTextStyle.alignment = TextAnchor.MiddleCenter;
		longTextStyle.normal = new GUIStyleState();
		longTextStyle.normal.textColor = new Color(1.00f, 1.00f, 1.00f, 1.00f);
		longTextStyle.normal.background = transparentTexture;
		// Only this style wraps, so long note text breaks into lines within the width given where
		// it is drawn.
		longTextStyle.wordWrap = true;

		// Loaded from a Resources asset named Version; OnGUI shows its text under every paused
		// screen.
		version = (Resources.Load("Version") as TextAsset);

		SetupMenu();
	}

	/// <summary>
	/// These listeners keep inDialog and canSave in step with game events for as long as this
	/// object lives.
	/// </summary>
	void Start () {
		ParseNotes();

		EventManager.AddEventListener("start-conversation", () => {
			inDialog = true;
		});
		EventManager.AddEventListener("end-conversation", () => {
			inDialog = false;
		});

		EventManager.AddEventListener("disable-save", () => {
			canSave = false;
		});
		EventManager.AddEventListener("enable-save", () => {
			canSave = true;
		});
	}

	/// <summary>
	/// Expects act elements under the root, each with a name attribute and note children. A note
	/// needs a name and may carry a condition, and each of its text children may carry its own
	/// condition. A missing name attribute throws a NullReferenceException.
	/// </summary>
	void ParseNotes() {
		notes = new List<GameNote>();

		var xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(notesXmlFile.text);

		var document = xmlDoc.DocumentElement;
		foreach(XmlNode act in document.SelectNodes("act")) {
			var actName = act.Attributes["name"].Value;

			foreach(XmlNode note in act.SelectNodes("note")) {
				var gameNote = new GameNote();

				gameNote.act = actName;
				gameNote.name = note.Attributes["name"].Value;
				// condition stays null when the attribute is absent and is passed to
				// CheckCondition as is when notes are listed.
				if(note.Attributes["condition"] != null) {
					gameNote.condition = note.Attributes["condition"].Value;
				}

				gameNote.textLines = new List<GameNoteTextLine>();

				foreach(XmlNode text in note.SelectNodes("text")) {
					var line = new GameNoteTextLine();
					line.text = text.InnerText;
					if(text.Attributes["condition"] != null) {
						line.condition = text.Attributes["condition"].Value;
					}
					gameNote.textLines.Add(line);
				}

				notes.Add(gameNote);
			}
		}
	}

	/// <summary>
	/// Each SubMenu built here is either a renderGUI delegate called on every OnGUI pass or a fixed
	/// list of MenuOptions. The delegates read live state, so their labels update without
	/// rebuilding anything.
	/// </summary>
	void SetupMenu () {
		menuMap = new Dictionary<string,SubMenu>();

		// Root menu
		menuMap.Add("root", new SubMenu("Kentucky Route Zero", () => {
			// Each branch returns after acting, so no further buttons are drawn in the pass that
			// changed the screen.
			if(GUILayout.Button("Back to game", optionStyle)) {
				UnPause();
				return;
			}

			// Empty labels serve as vertical spacers throughout.
			GUILayout.Label(string.Empty, optionStyle);

			if(showNotes && GUILayout.Button("Notes", optionStyle)) {
				currentSubMenu = menuMap["notes"];
				return;
			}

			if(GUILayout.Button("Change audio settings", optionStyle)) {
				currentSubMenu = menuMap["changeVolume"];
				return;
			}

			if(GUILayout.Button("Change text speed", optionStyle)) {
				currentSubMenu = menuMap["changeTextSpeed"];
				return;
			}

			if(GUILayout.Button("Change mouse settings", optionStyle)) {
				currentSubMenu = menuMap["changeMouseSettings"];
				return;
			}

			// During a conversation the resolution button is replaced by a plain label.
			if(!inDialog) {
				if(GUILayout.Button("Change resolution / window mode", optionStyle)) {
					resolutionListPage = 0;
					currentSubMenu = menuMap["changeResolution"];
					return;
				}
			} else {
				GUILayout.Label("(can't change resolution now)", optionStyle);
			}

			if(GUILayout.Button("Change vSync", optionStyle)) {
				currentSubMenu = menuMap["changeVSync"];
				return;
			}

			GUILayout.Label(string.Empty, optionStyle);

			// Uses the same rule as the quit screen's Quit action, so the label tells whether
			// quitting will save.
			var saveQuitString = canSave && !inDialog ? "Save and Quit" : "Quit";
			if(GUILayout.Button(saveQuitString, optionStyle)) {
				currentSubMenu = menuMap["quit"];
			}
		}));

		// Notes menu

		menuMap.Add("notes", new SubMenu("Notes", () => {
			GUILayout.Label(string.Empty, optionStyle);

			// When opened through ShowNotes there is no root screen to go back to, so the button
			// unpauses instead.
			if(notesOnly) {
				if(GUILayout.Button("Back to game", optionStyle)) {
					UnPause();
					return;
				}
			} else {
				if(GUILayout.Button("Back", optionStyle)) {
					currentSubMenu = menuMap["root"];
					return;
				}
			}

			GUILayout.Label(string.Empty, optionStyle);

			GUILayout.Label("Notes", optionStyle);

			GUILayout.Label(string.Empty, optionStyle);

			var noteCount = 0;

			foreach(var note in notes) {
				// Only notes of the current act whose condition passes are listed and counted;
				// noteCount drives the empty message below.
				if(note.act != GameStateManager.main.currentActData.actName) continue;

				if(GameStateManager.main.CheckCondition(note.condition, true)) {
					noteCount++;
				} else continue;

				if(GUILayout.Button(note.name, optionStyle)) {
					currentNote = note;

					// A fresh SubMenu is built on each click. Its delegate reads the currentNote
					// field rather than the loop variable, and its Back button returns to the
					// list.
					currentSubMenu = new SubMenu(currentNote.name, () => {
						GUILayout.Label(string.Empty, optionStyle);

						GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						// Text is held to 60% of the screen width between two flexible spaces,
						// which centres it; a 1920-pixel-wide screen gives 1152 pixels.
						GUILayout.Label(currentNote.Text, longTextStyle, GUILayout.Width(Screen.width * 0.6f));
						GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();

						GUILayout.Label(string.Empty, optionStyle);

						if(GUILayout.Button("Back", optionStyle)) {
							currentSubMenu = menuMap["notes"];
						}
					});
				}
			}

			if(noteCount == 0) {
				GUILayout.Label("No notes yet.", optionStyle);
			}

			GUILayout.Label(string.Empty, optionStyle);
		}));

		// text speed
		// /TEXTSPEEDOPTIONS
		menuMap.Add("changeTextSpeed", new SubMenu("Change text speed", () => {
			if(GUILayout.Button("Back", optionStyle)) {
				currentSubMenu = menuMap["root"];
				return;
			}

			GUILayout.Label(string.Empty, optionStyle);

			GUILayout.Label("Current text speed is " + GameSettings.main.textSpeed, optionStyle);

			GUILayout.Label(string.Empty, optionStyle);

			// Each key of textSpeedOptions is both the button's display name and the stored value,
			// and a choice is saved immediately.
			foreach(var i in GameSettings.textSpeedOptions.Keys) {
				if(GUILayout.Button("Switch to " + i, optionStyle)) {
					GameSettings.main.textSpeed = i;
					GameSettings.main.SaveSettings();
				}
			}
		}));

		// audio
		menuMap.Add("changeVolume", new SubMenu("Change audio settings", () => {
			// Stops the looping test sound before leaving, so it does not keep playing on other
			// screens.
			if(GUILayout.Button("Back", optionStyle)) {
				if(audioTestPlayer != null && audioTestPlayer.isPlaying) {
					audioTestPlayer.Stop();
				}
				currentSubMenu = menuMap["root"];
				return;
			}

			GUILayout.Label(string.Empty, optionStyle);

			// Called on every pass while this screen shows; it starts the looping test clip once
			// and then returns early.
			PlayTestAudio();

			// Volume is shown and stepped in tenths. For example, 0.73 rounds to 7, so Softer
			// gives 6 (0.6) and Louder gives 8 (0.8). Clamping stops 0 and 1 from going past the
			// ends. The unconditional write below also snaps 0.73 to 0.7 without saving it.
			var number = Mathf.RoundToInt(GameSettings.main.volume * 10.0f);

			GUILayout.Label("Current volume is " + number + "/10", optionStyle);

			GUILayout.Label(string.Empty, optionStyle);

			if(GUILayout.Button("Softer", optionStyle)) {
				number -= 1;
				GameSettings.main.volume = Mathf.Clamp(number * 0.1f, 0.0f, 1.0f);
				GameSettings.main.SaveSettings();
			}

			if(GUILayout.Button("Louder", optionStyle)) {
				number += 1;
				GameSettings.main.volume = Mathf.Clamp(number * 0.1f, 0.0f, 1.0f);
				GameSettings.main.SaveSettings();
			}

			// Written every frame even without a click.
			GameSettings.main.volume = Mathf.Clamp(number * 0.1f, 0.0f, 1.0f);

			GUILayout.Label(string.Empty, optionStyle);

			GUILayout.Label("Artisinal audio effects are " +
				(GameSettings.main.advancedAudioEffects ? "on" : "off."), optionStyle);

			// Flips the flag and saves; the label above reads the flag again on the next pass.
			if(GUILayout.Button(GameSettings.main.advancedAudioEffects ? "Turn off" : "Turn on", optionStyle)) {
				GameSettings.main.advancedAudioEffects = !GameSettings.main.advancedAudioEffects;
				GameSettings.main.SaveSettings();
			}
		}));

		// mouse settings
		menuMap.Add("changeMouseSettings", new SubMenu("Change mouse settings", () => {
			if(GUILayout.Button("Back", optionStyle)) {
				currentSubMenu = menuMap["root"];
				return;
			}

			GUILayout.Label(string.Empty, optionStyle);

			// /MOUSESENSITIVITYOPTIONS
			var mouseTypes = new SortedDictionary<float, string> {
				{ 0.002f, "Drowsiest" },
				{ 0.005f, "Drowsier" },
				{ 0.010f, "Drowsy" },
				{ 0.014f, "Steady" },
				{ 0.020f, "Swift" }
			};

			// The lookup needs cursorSensitivity to equal one of the five keys exactly; any other
			// float throws KeyNotFoundException. The sorted keys list the buttons from smallest to
			// largest sensitivity.
			GUILayout.Label("Current mouse speed is " + mouseTypes[GameSettings.main.cursorSensitivity], optionStyle);

			GUILayout.Label(string.Empty, optionStyle);

			foreach(var i in mouseTypes.Keys ) {
				if(GUILayout.Button("Switch to " + mouseTypes[i], optionStyle)) {
					GameSettings.main.cursorSensitivity = i;
					GameSettings.main.SaveSettings();
				}
			}

			GUILayout.Label(string.Empty, optionStyle);

			// Only the button for the opposite state is shown, so each click toggles invertMouse
			// and saves.
			if(GameSettings.main.invertMouse) {
				if(GUILayout.Button("Switch to non-inverted mouse", optionStyle)) {
					GameSettings.main.invertMouse = false;
					GameSettings.main.SaveSettings();
				}
			} else {
				if(GUILayout.Button("Switch to inverted mouse", optionStyle)) {
					GameSettings.main.invertMouse = true;
					GameSettings.main.SaveSettings();
				}
			}
		}));

		// change resolution
		menuMap.Add("changeResolution", new SubMenu("Change resolution", () => {
			if(GUILayout.Button("Back", optionStyle)) {
				currentSubMenu = menuMap["root"];
				return;
			}

			GUILayout.Label(string.Empty, optionStyle);

			// resolution
			GUILayout.Label("Current resolution: " + GameSettings.main.screenResolutionX +
				"x" + GameSettings.main.screenResolutionY, optionStyle);

			GUILayout.Label(string.Empty, optionStyle);

			// Up to six resolutions fit on a page. With more, page p starts at index 6p and shows
			// six, except page Length/6, which shows Length%6. For 14 resolutions, pages 0 and 1
			// show six each and page 2 shows indices 12 and 13.
			List<Resolution> renderResolutions;
			int resolutionCountToDisplay = 6;
			if(Screen.resolutions.Length <= resolutionCountToDisplay) {
				renderResolutions = new List<Resolution>(Screen.resolutions);
			} else {
				var firstIndex = resolutionCountToDisplay * resolutionListPage;

				var renderResolutionCount = resolutionCountToDisplay;
				// When Length is a multiple of six this page would hold zero entries, but
				// pageLimit below never lets resolutionListPage reach it.
				if(resolutionListPage == Screen.resolutions.Length / resolutionCountToDisplay) {
					renderResolutionCount = Screen.resolutions.Length % resolutionCountToDisplay;
				}

				renderResolutions = new List<Resolution>(Screen.resolutions).GetRange(firstIndex, renderResolutionCount);
			}

			foreach(var i in renderResolutions) {
				// A choice is stored in GameSettings, saved, then applied with
				// ApplyResolutionSettings.
				if(GUILayout.Button("Switch to " + i.width + "x" + i.height, optionStyle)) {
					GameSettings.main.screenResolutionX = i.width;
					GameSettings.main.screenResolutionY = i.height;
					GameSettings.main.SaveSettings();
					GameSettings.main.ApplyResolutionSettings();
				}
			}

			if(Screen.resolutions.Length > resolutionCountToDisplay) {
				GUILayout.Label(string.Empty, optionStyle);

				GUILayout.BeginHorizontal();
				// On the first and last pages an empty button takes the place of Previous or Next,
				// so the other button keeps its position.
				if(resolutionListPage > 0) {
					if(GUILayout.Button("Previous", optionStyle)) {
						resolutionListPage -= 1;
					}
				} else {
					GUILayout.Button(string.Empty, optionStyle);
				}

				// Index of the last non-empty page: 14 resolutions give (14-1)/6 = 2, and 12 give
				// 11/6 = 1.
				int pageLimit = (Screen.resolutions.Length - 1) / resolutionCountToDisplay;

				if(resolutionListPage < pageLimit) {
					if(GUILayout.Button("Next", optionStyle)) {
						resolutionListPage += 1;
					}
				} else {
					GUILayout.Button(string.Empty, optionStyle);
				}
				GUILayout.EndHorizontal();
			}

			GUILayout.Label(string.Empty, optionStyle);

			// full screen
			if(Screen.fullScreen) {
				// The button offered depends on the current Screen.fullScreen, not the stored
				// setting; the choice is saved and applied at once.
				if(GUILayout.Button("Switch to windowed mode", optionStyle)) {
					GameSettings.main.fullScreen = false;
					GameSettings.main.SaveSettings();
					GameSettings.main.ApplyResolutionSettings();
				}
			} else {
				if(GUILayout.Button("Switch to fullscreen mode", optionStyle)) {
					GameSettings.main.fullScreen = true;
					GameSettings.main.SaveSettings();
					GameSettings.main.ApplyResolutionSettings();
				}
			}
		}));

		// vSync
		menuMap.Add("changeVSync", new SubMenu("Change vSync", () => {
			if(GUILayout.Button("Back", optionStyle)) {
				currentSubMenu = menuMap["root"];
				return;
			}

			GUILayout.Label(string.Empty, optionStyle);

			GUILayout.Label("Current vSync count: " + GameSettings.main.vSyncCount, optionStyle);

			GUILayout.Label(string.Empty, optionStyle);

			// These buttons apply the vSync count before saving it; the first two return so the
			// rest are not drawn that pass.
			if(GUILayout.Button("Set to 0 (off)", optionStyle)) {
				GameSettings.main.vSyncCount = 0;
				GameSettings.main.ApplyVSyncSettings();
				GameSettings.main.SaveSettings();
				return;
			}

			if(GUILayout.Button("Set to 1 (every vblank)", optionStyle)) {
				GameSettings.main.vSyncCount = 1;
				GameSettings.main.ApplyVSyncSettings();
				GameSettings.main.SaveSettings();
				return;
			}

			if(GUILayout.Button("Set to 2 (every second vblank)", optionStyle)) {
				GameSettings.main.vSyncCount = 2;
				GameSettings.main.ApplyVSyncSettings();
				GameSettings.main.SaveSettings();
			}
		}));

		// /DEBUG

		menuMap.Add("debugActTwo",
																new SubMenu("Debug", new List<MenuOption> {
																	new MenuOption("Bookmark: scene 1 (bureau)", () => {
		                 // Each bookmark unpauses first so time runs again, clears
		                 // Actor.suppressAll, then loads the named scene.
		                 UnPause();
		                 Actor.suppressAll = false;
		                 Application.LoadLevel ("Bureau");
		               }),
																	new MenuOption("Bookmark: scene 2 (church)", () => {
		                 UnPause();
		                 Actor.suppressAll = false;
		                 Application.LoadLevel ("Storage");
		               }),
																	new MenuOption("Bookmark: scene 3 (museum)", () => {
		                 UnPause();
		                 Actor.suppressAll = false;
		                 Application.LoadLevel ("Museum");
		               }),
																	new MenuOption("Bookmark: scene 4 (forest)", () => {
		                 UnPause();
		                 Actor.suppressAll = false;
		                 Application.LoadLevel ("Forest");
		               })
																}));

		// These bookmarks replace the game state with an empty one, set a fixed list of progress
		// variables and save, all before loading the overworld scene.
		menuMap.Add("debug",
																new SubMenu("Debug", new List<MenuOption> {
																	new MenuOption("Bookmark: After first scene at equus oils", () => {
		                 UnPause();
		                 GlobalPersistentState.Get().saveGame.CreateEmptyGameState();
		                 GameStateManager.main.SetGameVar("act-one-started", "true", true);
		                 GameStateManager.main.SetGameVar("overworld-location", "GasStation", true);
		                 GameStateManager.main.SetGameVar("met-joseph", "true", true);
		                 GameStateManager.main.SetGameVar("joseph-computer-active", "true", true);
		                 GameStateManager.main.SetGameVar("reset-circuit-breaker", "true", true);
		                 GameStateManager.main.SetGameVar("joseph-computer-logged-in", "true", true);
		                 GameStateManager.main.SetGameVar("marquez-address-retrieved", "true", true);
		                 GameStateManager.main.Save();
		                 Actor.suppressAll = false;
		                 Application.LoadLevel ("Overworld");
		               }),
																	new MenuOption("Bookmark: After meeting weaver marquez at farm", () => {
		                 UnPause();
		                 GlobalPersistentState.Get().saveGame.CreateEmptyGameState();
		                 GameStateManager.main.SetGameVar("act-one-started", "true", true);
		                 GameStateManager.main.SetGameVar("overworld-location", "MarquezFarm", true);
		                 GameStateManager.main.SetGameVar("met-joseph", "true", true);
		                 GameStateManager.main.SetGameVar("joseph-computer-active", "true", true);
		                 GameStateManager.main.SetGameVar("reset-circuit-breaker", "true", true);
		                 GameStateManager.main.SetGameVar("joseph-computer-logged-in", "true", true);
		                 GameStateManager.main.SetGameVar("marquez-address-retrieved", "true", true);
		                 GameStateManager.main.SetGameVar("marquez-farm-lightswitch", "true", true);
		                 GameStateManager.main.SetGameVar("marquez-farm-setuptv", "true", true);
		                 GameStateManager.main.SetGameVar("marquez-farm-talked-to-weaver-about-tv", "true", true);
		                 GameStateManager.main.SetGameVar("marquez-farm-weaver-gone", "true", true);
		                 GameStateManager.main.Save();
		                 Actor.suppressAll = false;
		                 Application.LoadLevel ("Overworld");
		               })
																}));

		// exit
		menuMap.Add("quit", new SubMenu("Quit?", new List<MenuOption> {
			new MenuOption("Quit", () => {
				// Saves only when saving is allowed and no conversation is running, then raises
				// pre-quit before Application.Quit.
				if(canSave && !inDialog) GameStateManager.main.Save();
				EventManager.TriggerEvent("pre-quit");
				Application.Quit();
			}),
			new MenuOption("Nevermind", () => {
				currentSubMenu = menuMap["root"];
			})
		}));
	}

	/// <summary>
	/// Still runs while paused, since Update is called even when timeScale is 0.
	/// </summary>
	void Update () {
		if(canPause && Input.GetKeyDown(KeyCode.Escape)) {
			if(isPaused) UnPause();
			else Pause();
		}

		if(audioTestPlayer != null) {
			// Keeps the test sound at the listener's position as the listener moves.
			audioTestPlayer.transform.position = AudioManager.main.audioListener.transform.position;
		}
	}

	/// <summary>
	/// A timeScale of 0 stops scaled time. Every pause resets the screen to root and clears
	/// notesOnly.
	/// </summary>
	public void Pause () {
		isPaused = true;
		Time.timeScale = 0.0f;

		// The event is raised only if an EventManager instance exists.
		if(EventManager.main) EventManager.TriggerEvent("pause");

		currentSubMenu = menuMap["root"];
		notesOnly = false;

		// mouse cursor
		InputManager.main.CurrentMouseState.CursorState = MouseCursorState.SystemCursor;
	}

	/// <summary>
	/// Raises unpause before restoring timeScale to 1, then stops the test sound and restores
	/// defaultCursorState.
	/// </summary>
	public void UnPause () {
		isPaused = false;
		if(EventManager.main) EventManager.TriggerEvent("unpause");
		Time.timeScale = 1.0f;

		if(audioTestPlayer != null && audioTestPlayer.isPlaying) {
			audioTestPlayer.Stop();
		}

		// mouse cursor
		InputManager.main.CurrentMouseState.CursorState = defaultCursorState;
	}

	/// <summary>
	/// Pause must run first, because it resets notesOnly and the screen; these are then overridden
	/// to open the notes on their own.
	/// </summary>
	public void ShowNotes () {
		Pause();
		notesOnly = true;
		currentSubMenu = menuMap["notes"];
	}

	/// <summary>
	/// On first use, creates a GameObject with a looping AudioSource that plays the test-sound
	/// resource. Later calls only restart it if it has stopped.
	/// </summary>
	void PlayTestAudio () {
		if(audioTestPlayer == null) {
			var go = new GameObject();
			go.transform.position = AudioManager.main.audioListener.transform.position;
			audioTestPlayer = go.AddComponent<AudioSource>();
			audioTestPlayer.clip = (AudioClip) Resources.Load("test-sound");
			audioTestPlayer.loop = true;
		}

		if(audioTestPlayer.isPlaying) return;

		audioTestPlayer.Play();
	}

	/// <summary>
	/// Draws nothing unless paused; screens change when the drawing code reassigns currentSubMenu.
	/// </summary>
	void OnGUI () {
		if(!isPaused) {
			return;
		}

		// BEGIN AREA

		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, backdropAlpha);
		// Alpha is lowered only for the backdrop and then set back to 1, so the menu text draws
		// opaque.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);

		// title
		var margin = Screen.height / 8;
		// margin is an eighth of the screen height using integer division (1080 gives 135). The
		// menu area starts there, and the version strip takes the bottom margin.
		GUILayout.BeginArea(new Rect(0, margin, Screen.width, Screen.height - margin));



		GUILayout.BeginVertical();

		GUILayout.Label("Kentucky Route Zero", titleStyle);
		GUILayout.Label(string.Empty, titleStyle);

		// A screen with renderGUI draws itself; otherwise its options are listed as buttons.
		if(currentSubMenu.renderGUI != null) {
			currentSubMenu.renderGUI();
		} else {
			// The pause menu's system of referencing options with buttons is slightly ridiculous
			// But as you can see the idea is fairly contained
			foreach(var i in currentSubMenu.options) {
				// break stops after the first clicked option, so its action runs once and the
				// remaining buttons are skipped that pass.
				if(GUILayout.Button(i.text, optionStyle)) {
					i.action();
					break;
				}
			}
		}

		GUILayout.EndVertical();
		GUILayout.EndArea();
		// END AREA

		// version number
		GUILayout.BeginArea(new Rect(0, Screen.height - margin, Screen.width, Screen.height));
		GUILayout.BeginVertical();

		// Relies on the Version asset loaded in Awake.
		GUILayout.Label("Iteration: " + version.text, titleStyle);
		// intentionally no GUILayout.Label(string.Empty, titleStyle); here
		// because you always want the version number to render all the way
		// at the bottom of the screen

		GUILayout.EndVertical();
		GUILayout.EndArea();
		// END AREA
	}
}

/// <summary>
/// One pause-menu screen: OnGUI calls renderGUI when it is set, and otherwise lists options as
/// buttons.
/// </summary>
public class SubMenu {
	public string titleText;
	public List<MenuOption> options;
	public Action renderGUI;

	/// <summary>
	/// Starts with an empty option list and no renderGUI.
	/// </summary>
	public SubMenu (string titleText) {
		this.titleText = titleText;
		options = new List<MenuOption>();
	}
	/// <summary>
	/// Leaves renderGUI null, so OnGUI draws this list.
	/// </summary>
	public SubMenu (string titleText, List<MenuOption> options) {
		this.titleText = titleText;
		this.options = options;
	}
	/// <summary>
	/// Leaves options null; OnGUI does not read options while renderGUI is set.
	/// </summary>
	public SubMenu (string titleText, Action renderGUI) {
		this.titleText = titleText;
		this.renderGUI = renderGUI;
	}
}
