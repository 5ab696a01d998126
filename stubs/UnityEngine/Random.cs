/*
 * Stand-in for UnityEngine.Random: Range(int, int) excludes its upper bound, Range(float, float) and
 * value include both ends. The setting UNITY_SEED seeds it so a run can be repeated (unset: time-based).
 */
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = int.TryParse(System.Environment.GetEnvironmentVariable("UNITY_SEED"), out int seed)
			? new System.Random(seed) : new System.Random();

		public static float value => (float)rng.NextDouble();

		public static int Range(int minInclusive, int maxExclusive)
			=> minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive)
			: minInclusive > maxExclusive ? rng.Next(maxExclusive + 1, minInclusive + 1) : minInclusive;

		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
	}
}
