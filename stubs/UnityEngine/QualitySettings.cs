// Part of the headless stand-in for the Unity engine (UnityEngine.dll): quality settings and the
// screen resolution record. They hold what is set.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}
}
