using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Extension methods on generic lists.
/// </summary>
public static class ListExtensions
{
	/// <summary>
	/// Puts the elements into a random order in place, every order equally likely (Fisher-Yates,
	/// drawing from the engine's Random).
	/// </summary>
	public static void Shuffle<T>(this List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}
}
