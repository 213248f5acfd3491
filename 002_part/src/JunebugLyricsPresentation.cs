/*
 * Loads verses and their options from an XML asset and shows a verse's text on a TextRenderer.
 * Options become buttons that fire play events when clicked. SetupDisplay creates the renderer on
 * the first DisplayVerse or DisplayVerseOptions call, and ClearVerse and HighlightWord need it to
 * exist. HighlightWord redraws the verse with marker layers: earlier words in `, the current word
 * split between * and |, and later words in the default dim layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class JunebugVerseOption {
	
	public string name;
	public string hint;
	
	public JunebugVerseOption(string name, string hint) {
		this.name = name;
		this.hint = hint;
	}
}

public class JunebugVerse {
	
	public string name;
	public string body;
	public List<JunebugVerseOption> options;
	
	public JunebugVerse(string name, string body) {
		this.name = name;
		this.body = body;
		
		options = new List<JunebugVerseOption>();
	}
}

public class JunebugLyricsPresentation : MonoBehaviour {
	
	public static JunebugLyricsPresentation main;
	
	public TextAsset songDataXml;
	public GameObject textRendererPrefab;
	public GameObject textRendererButtonPrefab;
	
	/// <summary>
	/// Column width for the renderer and buttons, and also the width that every line is padded to
	/// for centering.
	/// </summary>
	public int maxColumns = 64;
	public float upcomingTextAlpha = 0.6f;
	
	public bool test;
	
	// Lyrics display
	private bool verseAnimationActive;
	private string currentLyrics = String.Empty;
	private Color optionColor = new Color(0.87f, 0.67f, 0.27f, 1.0f);
	private Color optionHoverColor = new Color(0.0f, 1.0f, 0.53f, 1.0f);
	private float fadeDuration = 0.5f;
	
	// Backend data containers
	private List<JunebugVerse> verses;
	
	// Display containers
	private TextRenderer lyricsDisplay;
	private List<TextRendererButton> buttons;
	
	// Highlight cache
	private int lastWordIndex, lastCharacterIndex;
	private bool setup;
	private bool displayedAtLeastOneVerse;
	
	
	private void Awake() {
		if (!main) {
			main = this;
		}
	}
		
	private void Start() {
		ParseSongData();
		
		if (test) {
			StartCoroutine(RunTest());
		}
	}

	private void SetupDisplay() {
		if (setup)
			return;
			
		lyricsDisplay = (Instantiate(textRendererPrefab) as GameObject).GetComponent<TextRenderer>();
		lyricsDisplay.columnWidth = maxColumns;
		lyricsDisplay.transform.position = new Vector3(0.5f - lyricsDisplay.LineWidth / 2.0f, 0.95f, 0.0f);
		lyricsDisplay.TextColor = new Color(1.0f, 1.0f, 1.0f, upcomingTextAlpha);
		// Each marker character selects a layer: unmarked text is dim at upcomingTextAlpha, ` is
		// full white, * is full-alpha green and | is green at the dim alpha.
		lyricsDisplay.SetBaseAlphaForLayer(string.Empty, upcomingTextAlpha);
		
		lyricsDisplay.SetColorForLayer("`", new Color(1.0f, 1.0f, 1.0f));
		lyricsDisplay.SetBaseAlphaForLayer("`", 1.0f);
		
		lyricsDisplay.SetColorForLayer("*", new Color(0.0f, 1.0f, 0.53f));
		lyricsDisplay.SetBaseAlphaForLayer("*", 1.0f);
		
		lyricsDisplay.SetColorForLayer("|", new Color(0.0f, 1.0f, 0.53f, this.upcomingTextAlpha));
		lyricsDisplay.SetBaseAlphaForLayer("|", this.upcomingTextAlpha);
		
		ClearButtons();
		
		setup = true;
	}
	
	public void ClearVerse() {
		lyricsDisplay.Clear();
		currentLyrics = string.Empty;
	}
	
	public IEnumerator AnimateClearVerse() {
		verseAnimationActive = false;
		yield return StartCoroutine(lyricsDisplay.FadeOut(fadeDuration));
		ClearVerse();
	}
	
	public IEnumerator DisplayVerse(JunebugVerse verse) {
		SetupDisplay();
		
		// The first verse skips the fade-out because nothing is shown yet.
		if (displayedAtLeastOneVerse) {
			yield return StartCoroutine(lyricsDisplay.FadeOut(fadeDuration));
		}
		displayedAtLeastOneVerse = true;
		ClearVerse();
		
		string textToDisplay = TextUtils.PadMultilineToCenter(TextUtils.TrimLines(verse.body).Trim("\n".ToCharArray()), 
			maxColumns, "*|`\n".ToCharArray());
		// Underscores become spaces only after padding, so the padder treats them as ordinary
		// characters.
		textToDisplay = textToDisplay.Replace("_", " ");
		
		lyricsDisplay.Parse(textToDisplay);
		// Keeps the unpadded body, which HighlightWord splits into words.
		currentLyrics = TextUtils.TrimLines(verse.body);

		yield return StartCoroutine(lyricsDisplay.FadeIn(fadeDuration));
		// HighlightWord does nothing until the fade-in has ended, and again once AnimateClearVerse
		// starts.
		verseAnimationActive = true;
	}
	
	public void DisplayVerseOptions(string verseName) {
		SetupDisplay();
		
		JunebugVerse verse = GetVerse(verseName);
		
		EventManager.TriggerEvent("enable-cursor");
		
		// Create new ones
		for (int i = 0; i < verse.options.Count; i++) {
			JunebugVerseOption option = verse.options[i];
			
			TextRendererButton button = (Instantiate(textRendererButtonPrefab) as GameObject).GetComponent<TextRendererButton>();
			button.columnWidth = maxColumns;
			button.TextColor = optionColor;
			button.HoverColor = optionHoverColor;
			
			button.Parse(TextUtils.PadToCenter(option.hint, this.maxColumns));
			// Buttons step down by 1.25 line heights per option, starting six steps below the
			// lyrics, so option 0 sits 7.5 line heights down.
			button.transform.position = new Vector3(lyricsDisplay.transform.position.x,
				lyricsDisplay.transform.position.y - button.LineHeight*1.25f * (i+6),
				button.transform.position.z);
				
			string optionName = option.name;
			
			// The delegate captures this iteration's optionName, so each button fires "play-" plus
			// its own option's name.
			button.clickAction = delegate() {
				EventManager.TriggerEvent("play-"+optionName);
				
				StartCoroutine(FadeOutAndClearButtons());
				EventManager.TriggerEvent("disable-cursor");
			};
			
			buttons.Add(button);
		}
		
		foreach (TextRendererButton button in buttons) {
			StartCoroutine(button.FadeIn(fadeDuration));
		}
	}
	
	/// <summary>
	/// For each verse element under the root, reads the name attribute, the trimmed inner text as
	/// the body, and each option child's name and hint. If an attribute is missing, its indexer
	/// returns null and .Value throws.
	/// </summary>
	private void ParseSongData(){
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(songDataXml.text);
		
		verses = new List<JunebugVerse>();
		
		XmlNode xmlSong = xmlDocument.DocumentElement;
		XmlNodeList xmlVerses = xmlSong.SelectNodes("verse");
		foreach (XmlNode xmlVerse in xmlVerses) {
			JunebugVerse verse = new JunebugVerse(xmlVerse.Attributes["name"].Value, TextUtils.TrimLines(xmlVerse.InnerText).Trim());
			
			XmlNodeList xmlOptions = xmlVerse.SelectNodes("option");
			
			foreach (XmlNode xmlOption in xmlOptions) {
				verse.options.Add(new JunebugVerseOption(xmlOption.Attributes["name"].Value, xmlOption.Attributes["hint"].Value));
			}
			
			verses.Add(verse);
		}
	}
	 
	public JunebugVerse GetVerse(string verseName) {
		
		// A linear search in which the first verse with a matching name wins, and an unknown name
		// throws.
		JunebugVerse verse = verses.Find(delegate(JunebugVerse v) {
			return v.name == verseName;
		});
		
		if (verse == null) {
			throw new Exception("No verse named "+verseName);
		}
		
		return verse;
	}
	
	public void SetVerse(string verseName) {
		JunebugVerse verse = GetVerse(verseName);
		StartCoroutine(DisplayVerse(verse));
	}
	
	private void ClearButtons() {
		if (buttons != null) {
			foreach (TextRendererButton button in buttons) {
				Destroy(button.gameObject);
			}
		}
		// Also handles the first call, when the list is still null.
		buttons = new List<TextRendererButton>();
	}
	
	public void HighlightWord(int wordIndex, int characterIndex) {
		
		// Dont redraw to save a ton of processing
		if (wordIndex == lastWordIndex && characterIndex == lastCharacterIndex)
			return;
		if (!verseAnimationActive)
			return;
		
		string toDisplay = string.Empty;
		int wordCount = 0;
		
		// For the lyrics "la do\nmi" with wordIndex 1 and characterIndex 0, this builds "`la`
		// *d*|o| \nmi ". wordCount runs across lines.
		string[] lines = currentLyrics.Split("\n".ToCharArray());
		
		foreach (string line in lines) {

			// Splitting on single spaces yields empty words for doubled spaces, and each empty
			// word still advances wordCount.
			string[] words = line.Trim().Split(" ".ToCharArray());
			
			foreach(string word in words) {
				if (wordIndex == wordCount) {
					string newLayer = String.Empty;
					
					for (int i = 0; i < word.Length; i++) {
						// A characterIndex of -1 leaves the whole current word in the | layer.
						if (i <= characterIndex) {
							newLayer += "*"+word[i]+"*";
						} else {
							newLayer += "|"+word[i]+"|";
						}
					}
					
					toDisplay += newLayer;
				} else if (wordIndex > wordCount) {
					toDisplay += "`"+word+"`";
				} else {
					toDisplay += word;
				}
				
				toDisplay += " ";
				wordCount++;
			}
			
			toDisplay += "\n";
		}
		
		toDisplay = TextUtils.PadMultilineToCenter(TextUtils.TrimLines(toDisplay).Trim("\n".ToCharArray()), this.maxColumns, "*|`\n".ToCharArray());
		toDisplay = toDisplay.Replace("_", " ");
		
		lyricsDisplay.Clear();
		lyricsDisplay.Parse(toDisplay);
		
		lastWordIndex = wordIndex;
		lastCharacterIndex = characterIndex;
	}
	
	private IEnumerator FadeOutAndClearButtons() {
		foreach (TextRendererButton button in this.buttons) {
			StartCoroutine(button.FadeOut(fadeDuration));
		}
		// The extra frame after the fade duration runs before the buttons are destroyed.
		yield return new WaitForSeconds(fadeDuration);
		yield return null;
		ClearButtons();
	}
	
	private IEnumerator RunTest() {
		// Both verse names must exist in the XML, or GetVerse throws.
		yield return new WaitForSeconds(2.0f);
		StartCoroutine(DisplayVerse(GetVerse("verse-1-1")));
		yield return new WaitForSeconds(3.0f);
		SetVerse("verse-2-1");
	}
	
}
