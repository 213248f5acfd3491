using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Text helpers for the monospaced TextRenderer displays. Widths count the characters that show:
/// formatting tokens take no column, and a backslash takes none while the character after it
/// takes one, as in TextRenderer.
/// </summary>
public static class TextUtils
{
	/// <summary>
	/// "{name}" is replaced by the value of the game variable name, e.g. "{scene-number}" or
	/// "{two:scene-number}". Unqualified names belong to the current act, and an undefined name
	/// throws, as GetGameVar does. A backslash before the brace keeps it as text.
	/// </summary>
	static readonly Regex gameVariablePattern = new Regex(@"(?<!\\)\{([^{}\s]+)\}");

	/// <summary>
	/// A gameVar element in XML text, e.g. &lt;gameVar name="scene-number"/&gt;, or one of the five
	/// XML entities or a character reference.
	/// </summary>
	static readonly Regex xmlPattern = new Regex(
		@"<gameVar\s+name\s*=\s*(?:""(?<name>[^""]*)""|'(?<name>[^']*)')\s*/>|&(?<entity>lt|gt|amp|quot|apos|#[0-9]+|#x[0-9a-fA-F]+);");

	public static string InterpolateGameVariables(string text)
	{
		return gameVariablePattern.Replace(text, delegate (Match m) {
			return GameVariableText(m.Groups[1].Value);
		});
	}

	/// <summary>
	/// For text read as inner XML (dialog lines and options): each gameVar element becomes its
	/// variable's value, and the entities XML keeps in inner text (&amp;amp;, &amp;lt; ...) become
	/// the characters they stand for. Other markup is left as it is.
	/// </summary>
	public static string InterpolateGameVariablesFromXml(string text)
	{
		return xmlPattern.Replace(text, delegate (Match m) {
			if (m.Groups["name"].Success) {
				return GameVariableText(m.Groups["name"].Value);
			}
			string entity = m.Groups["entity"].Value;
			switch (entity) {
			case "lt":		return "<";
			case "gt":		return ">";
			case "amp":		return "&";
			case "quot":	return "\"";
			case "apos":	return "'";
			}
			int code = entity.StartsWith("#x")
				? Convert.ToInt32(entity.Substring(2), 16)
				: Convert.ToInt32(entity.Substring(1));
			return char.ConvertFromUtf32(code);
		});
	}

	/// <summary>
	/// Greedy word wrap to the given columns. Explicit newlines are kept; a space where a line
	/// would overflow becomes a newline, and a word longer than a line keeps a line to itself.
	/// Formatting tokens (only their first character counts, as in TextRenderer) add no width.
	/// </summary>
	public static string WrapText(string text, int columns, List<string> formattingChars)
	{
		List<char> tokens = new List<char>();
		if (formattingChars != null) {
			foreach (string token in formattingChars) {
				if (token.Length > 0) tokens.Add(token[0]);
			}
		}

		string[] lines = text.Split('\n');
		StringBuilder result = new StringBuilder();
		for (int l = 0; l < lines.Length; l++) {
			if (l > 0) result.Append('\n');

			int lineWidth = 0;
			bool firstWord = true;
			foreach (string word in SplitWords(lines[l])) {
				int wordWidth = VisibleLength(word, tokens);
				if (firstWord) {
					lineWidth = wordWidth;
					firstWord = false;
				} else if (lineWidth > 0 && lineWidth + 1 + wordWidth > columns) {
					result.Append('\n');
					lineWidth = wordWidth;
				} else {
					result.Append(' ');
					lineWidth += 1 + wordWidth;
				}
				result.Append(word);
			}
		}
		return result.ToString();
	}

	/// <summary>
	/// Trims white space from both ends of every line, so indentation from XML text goes. Empty
	/// lines stay, and the ends of the whole text are not trimmed beyond that.
	/// </summary>
	public static string TrimLines(string text)
	{
		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			lines[i] = lines[i].Trim();
		}
		return string.Join("\n", lines);
	}

	/// <summary>
	/// Puts spaces before a line so it sits in the middle of the given columns (half the spare
	/// columns, rounded down). Characters in formattingChars add no width; text as wide as the
	/// columns or wider is returned unchanged.
	/// </summary>
	public static string PadToCenter(string text, int columns, char[] formattingChars = null)
	{
		int width = VisibleLength(text, formattingChars != null ? formattingChars : new char[0]);
		int spare = columns - width;
		if (spare <= 1) {
			return text;
		}
		return new string(' ', spare / 2) + text;
	}

	/// <summary>
	/// Centres every line of the text on its own, as PadToCenter does.
	/// </summary>
	public static string PadMultilineToCenter(string text, int columns, char[] formattingChars)
	{
		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			lines[i] = PadToCenter(lines[i], columns, formattingChars);
		}
		return string.Join("\n", lines);
	}

	/// <summary>
	/// The first character in upper case, the rest as they are: "night shift" gives "Night shift".
	/// </summary>
	public static string UppercaseFirst(string text)
	{
		if (string.IsNullOrEmpty(text)) {
			return text;
		}
		return char.ToUpper(text[0]) + text.Substring(1);
	}

	/// <summary>
	/// Roman numerals in upper case with subtractive pairs, e.g. 4 gives "IV" and 14 "XIV". Numbers
	/// below 1, which Roman numerals cannot write, are given in digits.
	/// </summary>
	public static string GetRomanNumeral(int n)
	{
		if (n < 1) {
			return n.ToString();
		}

		int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
		string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
		StringBuilder result = new StringBuilder();
		for (int i = 0; i < values.Length; i++) {
			while (n >= values[i]) {
				result.Append(numerals[i]);
				n -= values[i];
			}
		}
		return result.ToString();
	}

	static string GameVariableText(string name)
	{
		string value = GameStateManager.main.GetGameVar(name).ToString();
		return value != null ? value : string.Empty;
	}

	/// <summary>
	/// Splits a line at spaces that are not escaped by a backslash; runs of spaces give empty
	/// words, so joining with single spaces restores them.
	/// </summary>
	static List<string> SplitWords(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		bool escaped = false;
		foreach (char c in line) {
			if (c == ' ' && !escaped) {
				words.Add(word.ToString());
				word.Length = 0;
				continue;
			}
			escaped = (c == '\\' && !escaped);
			word.Append(c);
		}
		words.Add(word.ToString());
		return words;
	}

	static int VisibleLength(string text, ICollection<char> tokens)
	{
		int width = 0;
		bool escaped = false;
		foreach (char c in text) {
			if (c == '\\' && !escaped) {
				escaped = true;
			} else if (!escaped && (c == '\n' || tokens.Contains(c))) {
				continue;
			} else {
				escaped = false;
				width++;
			}
		}
		return width;
	}
}
