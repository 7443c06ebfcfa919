// Stands in for the Unity engine type Random.
namespace UnityEngine
{
	// One seeded generator for the whole process, as in Unity.
	public sealed class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Generator = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Generator = new System.Random(value);
			}
		}

		// 0..1, both ends included.
		public static float value
		{
			get { return (float)(s_Generator.Next(0, 0x1000001) / (double)0x1000000); }
		}

		// min..max, both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min up to but not including max; min when they are equal.
		public static int Range(int min, int max)
		{
			if (min < max)
				return s_Generator.Next(min, max);
			if (min > max)
				return min - s_Generator.Next(0, min - max);
			return min;
		}
	}
}
