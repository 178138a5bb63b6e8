// Stand-in for Unity's Random (UnityEngine): seeded random numbers, repeatable from run to run.
namespace UnityEngine
{
	/// <summary>
	/// Random numbers from one System.Random with a fixed default seed, so runs and tests repeat;
	/// Reset() (called by Engine.Reset) starts the sequence again.
	/// </summary>
	public static class Random
	{
		private const int DefaultSeed = 12345;
		private const int Steps = 1 << 24;

		private static int m_nSeed = DefaultSeed;
		private static System.Random m_Rng = new System.Random(DefaultSeed);

		/// <summary>Setting the seed restarts the sequence from it.</summary>
		public static int seed
		{
			get { return m_nSeed; }
			set
			{
				m_nSeed = value;
				m_Rng = new System.Random(value);
			}
		}

		/// <summary>Back to the default seed.</summary>
		internal static void Reset()
		{
			seed = DefaultSeed;
		}

		/// <summary>A number in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (float)m_Rng.Next(Steps + 1) / Steps; }
		}

		/// <summary>A number in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>An integer in [min, max): max is excluded; min when max &lt;= min.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : m_Rng.Next(min, max);
		}

		/// <summary>A point inside the sphere of radius 1.</summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}
	}
}
