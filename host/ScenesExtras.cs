// What the Extras levels hold beyond the managers (Scenes.cs): their staging scripts and console, built as
// the scene would hold them.
using UnityEngine;

public static class ScenesExtras
{
	public static void Register()
	{
	}
}
