// Stand-in for Random (UnityEngine): seeded, repeatable random numbers over System.Random.
namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed;
		static System.Random s_Rng = new System.Random(0);

		internal static void Reseed(int seed)
		{
			s_Seed = seed;
			s_Rng = new System.Random(seed);
		}

		public static int seed
		{
			get { return s_Seed; }
			set { Reseed(value); }
		}

		public static float value { get { return (float)s_Rng.NextDouble(); } }

		public static float Range(float min, float max) { return min + (max - min) * (float)s_Rng.NextDouble(); }
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Rng.Next(min, max);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					float sqr = v.sqrMagnitude;
					if (sqr <= 1f && sqr > 1E-06f) return v / Mathf.Sqrt(sqr);
				}
			}
		}
		public static Quaternion rotation
		{
			get
			{
				float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
				float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
				return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
			}
		}
		public static Quaternion rotationUniform { get { return rotation; } }
	}
}
