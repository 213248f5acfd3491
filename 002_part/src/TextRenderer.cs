using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// One GUIText per formatting style; every layer holds the whole text, with spaces where another
/// layer draws the glyph.
/// </summary>
[Serializable]
public class TextRendererLayer
{
    public string token;
    public GUIText guiText;
    public string keyEvent;
    public string newlineEvent;

    private float _baseAlpha = 1.0f;

    public float baseAlpha
    {
        get
        {
            return _baseAlpha;
        }
        set
        {
            _baseAlpha = value;
        }
    }

    public void SetAlpha(float alpha)
    {
        guiText.material.color = new Color(guiText.material.color.r, guiText.material.color.g, guiText.material.color.b, alpha);
    }
}

public class TextRendererParseException : Exception
{
    public TextRendererParseException(){}
    public TextRendererParseException(string message) : base(message){}
    public TextRendererParseException(string message, System.Exception innerException) : base(message, innerException) { }
}

/// <summary>
/// Layered monospaced text. Each token character switches glyphs to its own layer, and the layers
/// stay aligned column for column.
/// </summary>
public class TextRenderer : MonoBehaviour
{
    public List<TextRendererLayer> layers;

    [HideInInspector]
    public Vector2 charSize;

    [HideInInspector]
    public int columnWidth;

    public int targetLineCount;
    
    protected Hashtable tokenMap;
    protected TextRendererLayer activeLayer;
    protected TextRendererLayer defaultLayer;
    protected bool escaped;

	protected Color textColor;

    protected Dictionary<char, float> specialCharacterDelays;
    protected List<char> specialSentenceEndingCharacters;

	public Color TextColor
	{
		get { return textColor; }
		set
		{
			textColor = value;
			foreach(TextRendererLayer layer in layers)
			{
				layer.guiText.material.color = textColor;
			}
		}
	}

	public List<string> FormattingChars
	{
		get
		{
			var result = new List<string>();
			foreach(var layer in layers)
			{
				if(layer.token != string.Empty)
				{
					result.Add(layer.token);
				}
			}

			return result;
		}
	}

    public void Awake()
    {
        specialCharacterDelays = new Dictionary<char, float>();
        specialCharacterDelays['.'] = 10f;
        specialCharacterDelays['?'] = 10f;
        specialCharacterDelays['!'] = 10f;
        specialCharacterDelays[','] = 10f;
        specialCharacterDelays[';'] = 3f;

        specialSentenceEndingCharacters = new List<char>();
        specialSentenceEndingCharacters.Add(')');
        specialSentenceEndingCharacters.Add('\"');

        Remap();
    }

    /// <summary>
    /// Must run before any Parse: it builds the token lookup, finds the layer with the empty token,
    /// and measures one glyph from layers[0].
    /// </summary>
    public void Remap()
    {
        tokenMap = new Hashtable();

        this.layers[0].guiText.text = "*";
        Rect size = this.layers[0].guiText.GetScreenRect();
        this.layers[0].guiText.text = string.Empty;

        // The glyph size is rounded up to whole pixels, and line spacing is scaled by the same
        // ratio so rows land on integer pixel steps.
        charSize = new Vector2(
            Mathf.Ceil(size.width),
            Mathf.Ceil(size.height));

        foreach (var layer in layers)
        {
            if (layer.token.Length == 0)
            {
                defaultLayer = layer;
            }
            else
            {
                // Only a token's first character is a key, so tokens must differ in their first
                // character.
                tokenMap[layer.token[0]] = layer;
            }

            layer.guiText.lineSpacing *= charSize.y / size.height;

        }

        activeLayer = defaultLayer;
    }

    public void SetText(string newText)
    {
        Clear();
        Parse(newText);
    }

    public void Clear()
    {
        foreach(var layer in layers)
        {
            layer.guiText.text = string.Empty;
        }
    }

	public void Trim(char c)
	{
		int index = defaultLayer.guiText.text.IndexOf (c);
		if (index > -1) {
			foreach (var layer in layers) {
				layer.guiText.text = layer.guiText.text.Remove (0, index + 1);
			}
		}
	}

    /// <summary>
    /// Token characters toggle between the default layer and the token's layer. Nesting two styles
    /// throws, and a backslash makes the next character literal.
    /// </summary>
    public void Parse(string text)
    {
        foreach (var c in text)
        {
            // Stops quietly if any layer or its GUIText has been destroyed, for example during a
            // scene unload.
            if (AnyLayersAreNull())
                return;

            TextRendererLayer newLayer = (TextRendererLayer)tokenMap[c];

            if (c == '\\' && escaped == false)
            {
                escaped = true;
            }
            else if (newLayer != null && !escaped)
            {
                if (activeLayer == defaultLayer)
                {
                    activeLayer = newLayer;
                }
                else if (activeLayer == newLayer)
                {
                    activeLayer = defaultLayer;
                }
                else
                {
                    throw new TextRendererParseException("Unexpected formatting token '" + newLayer.token + "', expecting '" + activeLayer.token + "'");
                }
            }
            else
            {

                escaped = false;

                // Whitespace is added to every layer so line breaks stay in step everywhere.
                if (char.IsWhiteSpace(c))
                {
                    // add the whitespace character to all layers' text
                    foreach (var layer in layers)
                    {
                        layer.guiText.text += c;
                    }
                }
                else
                {
                    // add the correct character into the right layer's text, and an offscreen space to others
                    foreach (var layer in layers)
                    {
                        if (layer.guiText == null) { continue; }
                        else if (layer == activeLayer)
                        {
                            layer.guiText.text += c;
                        }
                        else
                        {
                            // The other layers get a space in the same place to keep their columns
                            // aligned.
                            layer.guiText.text += ' ';
                        }
                    }
                }

                // Fires the active layer's event for every visible character; a null or empty
                // event name is ignored by TriggerEvent.
                if (c == '\n')
                {
                    EventManager.TriggerEvent(activeLayer.newlineEvent);
                }
                else
                {
                    EventManager.TriggerEvent(activeLayer.keyEvent);
                }
            }
        }
    }

    /// <summary>
    /// Greedy word wrap by character count. Tokens and backslashes add no width, and a word that
    /// does not fit gets a newline before it. With width 10, "aaaa bbbbbb " makes "aaaa " (5 left),
    /// then "bbbbbb " (7 &gt; 5) starts a new line.
    /// </summary>
    public string Wrap(string text, int width)
    {
        int currentLineWidth = width;
        int currentWordWidth = 0;
        string currentWord = string.Empty;
        string newString = string.Empty;
        bool escaped = false;

        foreach (var c in text)
        {
            TextRendererLayer newLayer = (TextRendererLayer)tokenMap[c];

            // when we enter escape mode, just accept the character no matter what
            if (c == '\\' && escaped == false)
            {
                escaped = true;
                currentWord += c;
            }
            // if we find a special token, just accept it into the current word, because it is 0 width
            else if (newLayer != null && !escaped)
            {
                currentWord += c;
                continue;
            }
            else
            {
                escaped = false;
                currentWord += c;
                currentWordWidth++;

                if (c == ' ' || c == '\n')
                {
                    if (currentWordWidth > currentLineWidth)
                    {
                        newString += '\n';
                        currentLineWidth = width - currentWordWidth;
                    }
                    else
                    {
                        currentLineWidth -= currentWordWidth;
                    }

                    if (c == '\n')
                    {
                        // An explicit newline resets the line budget instead of using it up.
                        currentLineWidth = width;
                    }

                    newString += currentWord;
                    currentWord = string.Empty;
                    currentWordWidth = 0;
                }
            }
        }

        // The last word has no trailing space, so its fit is checked after the loop.
        if (currentWordWidth > currentLineWidth)
        {
            newString += '\n';
        }

        newString += currentWord;

        return newString;
    }

    /// <summary>
    /// sets the "clip height," used to hide text that has gone off the top of the screen.
    /// </summary>
    /// <param name='height'>
    /// Height in viewport coordinates [0..1]
    /// </param>
    public void SetClipHeight(float height)
    {
        // to prevent noisy pixel ends at the edge of the mask, set the threshold
        // to halfway between the top edge of the topmost pixel in the mask and the bottom edge

        var pixelHeight = (int)Mathf.Ceil(height * Camera.main.pixelHeight);
        // The int is divided by the float pixel height, so the fraction is kept.
        height = (pixelHeight+1) / Camera.main.pixelHeight;

        foreach (var layer in layers)
        {
            layer.guiText.material.SetFloat("_Threshold", height);
        }
    }

	public bool IsToken(char testChar)
	{
		return this.tokenMap.ContainsKey (testChar);
	}

    /// <summary>
    /// finds the dimensions of a full line of text in viewport coordinates by setting the layer 0 text to "XXXXX..." and measuring the text.
    /// </summary>
    /// <returns>
    /// The line width and height.
    /// </returns>
    protected Vector2 GetLineDimensions()
    {
        // Measures a row of columnWidth X glyphs on layers[0], then restores its text.
        var layer = layers[0].guiText;
        var oldText = layer.text;
        layer.text = string.Empty;
        for (var i = 0; i < columnWidth; ++i)
        {
            layer.text += "X";
        }

        Rect size = layer.GetScreenRect();
        layer.text = oldText;
        return new Vector2(size.width / Camera.main.pixelWidth, size.height / Camera.main.pixelHeight);
    }

    public float LineWidth
    {
        get { return GetLineDimensions().x; }
    }

    public float LineHeight
    {
        get { return GetLineDimensions().y; }
    }

    public float CurrentWidth
    {
        get
        {
            var layer = layers[0].guiText;
            return layer.GetScreenRect().width / Camera.main.pixelWidth;
        }
    }

    public int LineCount
    {
        get
        {
            // Counts newline-separated rows, so an empty text still counts as one line.
            return defaultLayer.guiText.text.Split(new char[] { '\n' }).Length;
        }
    }


    /// <summary>
    /// Slowly prints characters out of the text renderer, one by one, waiting between each character.
    /// </summary>
    /// <param name='targetText'>
    /// Target text.
    /// </param>
    public IEnumerator AnimateDisplayText(string targetText, Action onNewLineCallback, Action onCompleteCallback)
    {
        float accumTime = 0f;
        char lastChar = '\n';
        bool first = true;

        for (int i = 0; i < targetText.Length; i++)
        {
            // The rate is read again for every character, so speed changes and held clicks take
            // effect partway through a line.
            var currentBaseSecondsPerCharacter = 1f / GameSettings.main.DialogCharactersPerSecond;
            
            // if user clicks, go 8x faster
            if (InputManager.main.CurrentMouseState.down)
            {
                currentBaseSecondsPerCharacter *= 1f/8f;
            }

            char nextChar = targetText[i];
            char followingChar = '\0';
            if (i < targetText.Length - 1)
            {
                followingChar = targetText[i+1];
            }

            // junky way to accomplish this, but I need it to occur on the first frame where the next char trigger elapsed
            if(first)
            {
                if (onNewLineCallback != null)
                {
                    onNewLineCallback();
                }
                first = false;
                yield return null;
            }
			
			float timeNeededForNextChar = currentBaseSecondsPerCharacter;

			// all characters print for the default time
			Parse (nextChar.ToString());
			// check for special wait-a-long-while characters like periods and the final punctuation after them (unless they are followed by additional punctuation)
			if (specialCharacterDelays.ContainsKey(nextChar) && !(specialSentenceEndingCharacters.Contains(followingChar)))
			{
				timeNeededForNextChar += currentBaseSecondsPerCharacter * specialCharacterDelays[nextChar];
			}

			// finally, check for the ending punctuation (right now just closing parentheses and closing quotes)
			// after a delayed character, and wait one extra `specialCharacterDelay` to reflect the delay's presence at the beginning of a sentence
			// while still only displaying the closing punctuation at the end of the delay. weird, but whatever.
			if (specialSentenceEndingCharacters.Contains(nextChar) && specialCharacterDelays.ContainsKey(lastChar))
			{
				timeNeededForNextChar += currentBaseSecondsPerCharacter * specialCharacterDelays[lastChar];
			}
			

			// if we have a token, don't display it, and don't wait for it
			if (this.IsToken(nextChar))
			{
				timeNeededForNextChar = 0f;
			}

			// if it's a newline, append a readability delay to let the player get to line end
            if(nextChar == '\n')
			{
				// A newline waits at least newLineDelay, even when the clicked speed-up is active.
				timeNeededForNextChar = Mathf.Max(timeNeededForNextChar, DialogDisplay.newLineDelay);

				if (onNewLineCallback != null)
				{
					onNewLineCallback();
				}
			}

            while (accumTime < timeNeededForNextChar)
            {
                yield return null;
                accumTime += Time.deltaTime;
            }

            // Leftover time carries into the next character, so low frame rates do not slow the
            // overall rate.
            accumTime -= timeNeededForNextChar;

            lastChar = nextChar;
        }

        if(onCompleteCallback != null)
        {
            onCompleteCallback();
        }
    }

    public bool FirstCharacterIsNewline()
    {
        foreach(var layer in layers)
        {
            if (layer.guiText.text.Length > 0 && layer.guiText.text[0] == '\n') return true;
        }

        return false;
    }

    public void ClearLeadingNewlines()
    {
        foreach(var layer in layers)
        {
            var s = layer.guiText.text;
            while(s.Length > 0 && s[0] == '\n')
            {
                s = s.Substring(1, s.Length-1);
            }
            layer.guiText.text = s;
        }
    }

    public void Hide()
    {
        foreach(var layer in layers)
        {
            layer.guiText.enabled = false;
        }
    }

    public void Show()
    {
        foreach (var layer in layers)
        {
            layer.guiText.enabled = true;
        }
    }

    public Vector2 PixelOffset
    {
        get
        {
            return this.layers[0].guiText.pixelOffset;
        }
        set
        {
            foreach (var layer in layers)
            {
                layer.guiText.pixelOffset = value;
            }
        }
    }

	public TextAlignment alignment
	{
		get
		{
			return this.layers[0].guiText.alignment;
		}
		set 
		{
			foreach (var layer in layers)
			{
				layer.guiText.alignment = value;
			}
		}
	}

	public TextAnchor anchor
	{
		get
		{
			return this.layers[0].guiText.anchor;
		}
		set 
		{
			foreach (var layer in layers)
			{
				layer.guiText.anchor = value;
			}
		}
	}

	/// <summary>
	/// Returns true if any entry or its GUIText is missing.
	/// </summary>
	private bool AnyLayersAreNull()
	{
		foreach(var layer in layers)
		{
			// if the layer entry is null, or the gui text has been destroyed, bail.
			if(layer == null ||
				layer.guiText == null)
				return true;
		}
		return false;
	}

    /// <summary>
    /// An empty name leaves the render layers unchanged. Only direct children are moved.
    /// </summary>
    public void SetDisplayLayer(string displayLayerName)
    {
        if (displayLayerName != string.Empty)
        {
            var layerIndex = LayerMask.NameToLayer(displayLayerName);
            foreach (Transform child in this.transform)
            {
                child.gameObject.layer = layerIndex;
            }
        }
    }

	public void SetColorForLayer(string token, Color color)
	{
		foreach (TextRendererLayer layer in layers)
		{
			if(layer.token == token)
			{
			    layer.guiText.material.color = color;
			}
		}	
	}

    public void SetBaseAlphaForLayer(string token, float alpha)
    {
        foreach(var layer in layers)
        {
            if(layer.token == token)
            {
                layer.baseAlpha = alpha;
            }
        }
    }

    private void OnEnable()
    {
        foreach(var layer in layers)
        {
            layer.guiText.enabled = true;
        }
    }

    private void OnDisable()
    {
        foreach(var layer in layers)
        {
            layer.guiText.enabled = false;
        }
    }

    /// <summary>
    /// Fades each layer from its baseAlpha to 0, then forces exactly 0, since the last lerp step
    /// ends below 1.
    /// </summary>
    public IEnumerator FadeOut(float duration)
    {
        var elapsed = 0f;
        while(elapsed < duration)
        {
            for(int i=0;i<layers.Count;++i)
            {
                layers[i].SetAlpha(Mathf.Lerp(layers[i].baseAlpha, 0, elapsed/duration));
            }

            elapsed += Time.deltaTime;
            yield return null;
        }

        for (int i = 0; i < layers.Count; ++i)
        {
            layers[i].SetAlpha(0);
        }
    }

    /// <summary>
    /// Forces the final baseAlpha after the loop for the same reason.
    /// </summary>
    public IEnumerator FadeIn(float duration)
    {
        var elapsed = 0f;
        while (elapsed < duration)
        {
            for (int i = 0; i < layers.Count; ++i)
            {
                layers[i].SetAlpha(Mathf.Lerp(0, layers[i].baseAlpha, elapsed / duration));
            }

            elapsed += Time.deltaTime;
            yield return null;
        }

        for (int i = 0; i < layers.Count; ++i)
        {
            layers[i].SetAlpha(layers[i].baseAlpha);
        }
    }
}
