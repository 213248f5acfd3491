// Stand-in for the developer console plug-in (an outside in-game console, not part of this
// repository): the component the scenes' *ConsoleShortcuts scripts fill with aliases, and that
// runs a typed line for real. Compiled into the Game assembly (not the plug-in one), because
// aliasList holds the game's own DeveloperConsoleAlias. Only what the scripts and the host call:
// aliasList and Execute. The console's show/hide key is left out: KeyCode has no BackQuote here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public class DeveloperConsole : MonoBehaviour
{
	/// <summary>
	/// Aliases: a typed line starting with aliasName runs aliasValue instead, with the rest of the
	/// line as further arguments. Made at once, because shortcut scripts add to it in their Awake.
	/// </summary>
	public List<DeveloperConsoleAlias> aliasList = new List<DeveloperConsoleAlias>();

	/// <summary>
	/// Runs a typed line, "ObjectName.ComponentName.Method arg1 arg2" or an alias, and returns a
	/// line saying what ran or what could not be run. Nothing is thrown; every outcome is also
	/// logged.
	/// </summary>
	public string Execute(string line)
	{
		List<string> words = Split(line == null ? string.Empty : line);
		if (words.Count == 0)
		{
			return string.Empty;
		}

		// An alias stands for its value; the words typed after it follow the value's own.
		foreach (DeveloperConsoleAlias alias in aliasList)
		{
			if (alias != null && alias.aliasName == words[0])
			{
				List<string> expanded = Split(alias.aliasValue);
				words.RemoveAt(0);
				expanded.AddRange(words);
				words = expanded;
				break;
			}
		}

		if (words.Count == 0)
		{
			return Report("Alias '" + line.Trim() + "' has an empty value.");
		}

		string command = words[0];
		words.RemoveAt(0);

		// The object's name may itself hold dots: the last two parts are component and method.
		int methodDot = command.LastIndexOf('.');
		int componentDot = methodDot > 0 ? command.LastIndexOf('.', methodDot - 1) : -1;
		if (componentDot <= 0 || methodDot == command.Length - 1 || methodDot - componentDot < 2)
		{
			return Report("Unknown command '" + command + "': expected ObjectName.ComponentName.Method or an alias.");
		}

		string objectName = command.Substring(0, componentDot);
		string componentName = command.Substring(componentDot + 1, methodDot - componentDot - 1);
		string methodName = command.Substring(methodDot + 1);

		GameObject target = GameObject.Find(objectName);
		if (target == null)
		{
			return Report("No object named '" + objectName + "'.");
		}

		Component component = null;
		foreach (Component c in target.GetComponents<Component>())
		{
			if (c != null && c.GetType().Name == componentName)
			{
				component = c;
				break;
			}
		}
		if (component == null)
		{
			return Report("Object '" + objectName + "' has no component '" + componentName + "'.");
		}

		MethodInfo method = null;
		object[] arguments = null;
		string conversionError = null;
		bool nameFound = false;
		const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		foreach (MethodInfo candidate in component.GetType().GetMethods(flags))
		{
			if (candidate.Name != methodName || candidate.IsGenericMethodDefinition)
			{
				continue;
			}
			nameFound = true;

			string error;
			object[] converted = ConvertArguments(candidate.GetParameters(), words, out error);
			if (converted != null)
			{
				method = candidate;
				arguments = converted;
				break;
			}
			if (conversionError == null)
			{
				conversionError = error;
			}
		}

		if (!nameFound)
		{
			return Report("Component '" + componentName + "' on '" + objectName + "' has no method '" + methodName + "'.");
		}
		if (method == null)
		{
			return Report("Cannot call " + command + " with (" + string.Join(", ", words.ToArray()) + "): " + conversionError);
		}

		object result;
		try
		{
			result = method.Invoke(method.IsStatic ? null : component, arguments);
		}
		catch (TargetInvocationException e)
		{
			Exception inner = e.InnerException != null ? e.InnerException : e;
			return Report(command + " failed: " + inner.GetType().Name + ": " + inner.Message);
		}

		string ran = "Ran " + command + "(" + string.Join(", ", words.ToArray()) + ")";
		if (method.ReturnType != typeof(void))
		{
			ran += " = " + (result == null ? "null" : result.ToString());
		}
		return Report(ran);
	}

	/// <summary>
	/// The typed words as the method's arguments, with optional parameters left out filled by their
	/// defaults; null (and why in error) when they do not fit.
	/// </summary>
	private object[] ConvertArguments(ParameterInfo[] parameters, List<string> words, out string error)
	{
		error = null;
		if (words.Count > parameters.Length)
		{
			error = "takes at most " + parameters.Length + " argument(s)";
			return null;
		}

		object[] arguments = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			if (i >= words.Count)
			{
				if (!parameters[i].IsOptional)
				{
					error = "argument '" + parameters[i].Name + "' is missing";
					return null;
				}
				arguments[i] = parameters[i].DefaultValue;
				continue;
			}

			object value;
			if (!TryConvert(words[i], parameters[i].ParameterType, out value))
			{
				error = "'" + words[i] + "' is not a " + parameters[i].ParameterType.Name;
				return null;
			}
			arguments[i] = value;
		}
		return arguments;
	}

	private bool TryConvert(string word, Type type, out object value)
	{
		value = null;
		try
		{
			if (type == typeof(string) || type == typeof(object))
			{
				value = word;
			}
			else if (type.IsEnum)
			{
				value = Enum.Parse(type, word, true);
			}
			else if (type == typeof(bool))
			{
				// 1 and 0 are taken for true and false as well.
				if (word == "1") value = true;
				else if (word == "0") value = false;
				else value = bool.Parse(word);
			}
			else
			{
				// Taken only where the text reads back the same, so "+2" goes to a string overload.
				value = System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
				return System.Convert.ToString(value, CultureInfo.InvariantCulture) == word;
			}
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Splits a line into words at white space; double quotes keep spaces inside one word.
	/// </summary>
	private static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		bool quoted = false;
		bool haveWord = false;

		foreach (char c in line)
		{
			if (c == '"')
			{
				quoted = !quoted;
				haveWord = true;
			}
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (haveWord)
				{
					words.Add(word.ToString());
					word.Length = 0;
					haveWord = false;
				}
			}
			else
			{
				word.Append(c);
				haveWord = true;
			}
		}
		if (haveWord)
		{
			words.Add(word.ToString());
		}
		return words;
	}

	private string Report(string message)
	{
		Debug.Log("Console: " + message);
		return message;
	}
}
