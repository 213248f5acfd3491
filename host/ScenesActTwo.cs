// What the ActTwo levels hold beyond the managers (Scenes.cs): their staging scripts and console, built as
// the scene would hold them.
using UnityEngine;

public static class ScenesActTwo
{
	public static void Register()
	{
	}
}
