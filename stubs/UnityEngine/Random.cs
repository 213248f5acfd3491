// Stands in for the Unity engine's math types (part of the headless stand-in engine): Random.
// Seeded with a fixed default so headless runs repeat.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(1);

		// For the engine's Reset: the sequence starts over.
		internal static void Reset()
		{
			rng = new System.Random(1);
		}

		// 0 to 1, both ends included.
		public static float value
		{
			get { return (float)(rng.Next(0, 16777217) / 16777216.0); }
		}

		// min to max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded (min when they are equal).
		public static int Range(int min, int max)
		{
			if (min < max)
				return rng.Next(min, max);
			if (min == max)
				return min;
			return min - rng.Next(0, min - max);
		}
	}
}
