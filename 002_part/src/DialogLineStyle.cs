/*
 * Rewrites dialog text into the display's inline markup for a named style, builds speaker labels
 * in a matching form, and fires the end-of-line event for the styles that need one. Each method
 * switches on the style string, and any unknown style, including the empty string, leaves the text
 * unchanged (line), wraps the name in asterisks (speaker) or fires nothing (line end).
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class DialogLineStyle
{
	public static string ApplyLineStyle(string style, string text)
	{
		// The character classes accept only word characters, spaces, parentheses and apostrophes,
		// so a marked span containing a comma or other punctuation is left as typed.
		Regex bodyStyleRegex = new Regex(@"\*([\w \(\)\']+)\*");
		Regex fallbackStyleRegex = new Regex(@"\|([\w \(\)\']+)\|");
		Regex speakerRegex = new Regex(@"`([\w \(\)\']+)`");
		
		switch(style)
		{
		case "xanadu":
			// The whole line is wrapped first, then spans are rewritten. For example, "hi *there*"
			// becomes "~hi *there*~" and then "~hi ~^there^~~".
			text = "~"+text+"~";
			text = bodyStyleRegex.Replace(text, delegate (Match m) { return "~^"+m.Groups[1].ToString()+"^~"; });
			text = fallbackStyleRegex.Replace(text, delegate (Match m) { return "~|"+m.Groups[1].ToString()+"|~"; });
			return text;
		case "skeleton":
			text = "~"+text+"~";
			text = bodyStyleRegex.Replace(text, delegate (Match m) { return "~@"+m.Groups[1].ToString()+"@~"; });
			text = fallbackStyleRegex.Replace(text, delegate (Match m) { return "~|"+m.Groups[1].ToString()+"|~"; });
			// Only this style rewrites backtick spans, and it does so after the asterisk pass, so
			// the "^" markers here do not collide with the "@" markers used for asterisk spans.
			text = speakerRegex.Replace(text, delegate (Match m) { return "~^"+m.Groups[1].ToString()+"^~"; });
			return text;
		case "xanadu-glitch":
			// Same span rewriting as "xanadu", but the outer wrapper is "$" rather than "~".
			text = "$"+text+"$";
			text = bodyStyleRegex.Replace(text, delegate (Match m) { return "~^"+m.Groups[1].ToString()+"^~"; });
			text = fallbackStyleRegex.Replace(text, delegate (Match m) { return "~|"+m.Groups[1].ToString()+"|~"; });
			return text;
		default:
			return text;
		}
	}
	
	public static string ApplySpeakerStyle(string style, string text)
	{
		switch(style)
		{
		// Unlike the other styles, this label ends with an extra "~: ~" sequence and not just ":
		// ".
		case "xanadu":						return "^"+text+"^~: ~";
		case "xanadu-glitch":				return "@"+text+"@: ";
		case "skeleton":						return "@"+text+"@: ";
		default:								return "*"+text+"*: ";
		}
	}
	
	public static void TriggerLineEndEvent(string style)
	{
		switch(style)
		{
		// Only the two xanadu styles fire an event when a line finishes; every other style does
		// nothing.
		case "xanadu":
			EventManager.TriggerEvent("typewriter-on-return-unbuffered");
			break;
		case "xanadu-glitch":
			EventManager.TriggerEvent("typewriter-on-return-unbuffered");
			break;
		}
	}
}
