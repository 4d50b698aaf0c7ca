// Stand-in for the Unity engine: Random, seeded so that runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		internal const int Seed = 12345;

		static System.Random s_Random = new System.Random(Seed);

		/// <summary>
		/// min inclusive, max exclusive (min when max is not above it).
		/// </summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Random.Next(min, max);
		}

		/// <summary>
		/// Between min and max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)s_Random.NextDouble();
		}

		internal static void Reset() { s_Random = new System.Random(Seed); }
	}
}
