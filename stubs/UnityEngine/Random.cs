// Stands in for the Unity engine's math types (part of the headless stand-in engine): Random.
// Seeded with a fixed default so headless runs repeat.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed = 1;
		static System.Random rng = new System.Random(1);

		internal static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				rng = new System.Random(value);
			}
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
