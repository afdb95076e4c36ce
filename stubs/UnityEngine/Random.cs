// Stand-in for the engine's Random, written for this port: one shared pseudo-random generator
// whose seed can be set so that a run repeats.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Random numbers, points and rotations from one shared generator. Setting seed restarts the
	/// sequence, so the same seed gives the same numbers.
	/// </summary>
	public static partial class Random
	{
		static int m_seed = Environment.TickCount;
		static System.Random m_random = new System.Random(m_seed);

		public static int seed
		{
			get { return m_seed; }
			set
			{
				m_seed = value;
				m_random = new System.Random(value);
			}
		}

		/// <summary>
		/// A float in 0..1, both ends included.
		/// </summary>
		public static float value
		{
			get { return (float)(m_random.Next() / (double)(int.MaxValue - 1)); }
		}

		/// <summary>
		/// A float in p_min..p_max, both ends included.
		/// </summary>
		public static float Range(float p_min, float p_max)
		{
			return p_min + (p_max - p_min) * value;
		}

		/// <summary>
		/// An int from p_min up to but not including p_max; p_min when the range is empty.
		/// </summary>
		public static int Range(int p_min, int p_max)
		{
			if (p_max <= p_min) return p_min;
			return m_random.Next(p_min, p_max);
		}

		/// <summary>
		/// A point inside the sphere of radius 1, spread evenly.
		/// </summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 l_point = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
					if (l_point.sqrMagnitude <= 1f) return l_point;
				}
			}
		}

		/// <summary>
		/// A point inside the circle of radius 1, spread evenly.
		/// </summary>
		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 l_point = new Vector2(value * 2f - 1f, value * 2f - 1f);
					if (l_point.sqrMagnitude <= 1f) return l_point;
				}
			}
		}

		/// <summary>
		/// A point on the sphere of radius 1, spread evenly.
		/// </summary>
		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 l_point = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
					float l_sqr = l_point.sqrMagnitude;
					if (l_sqr <= 1f && l_sqr > 1E-6f) return l_point / (float)Math.Sqrt(l_sqr);
				}
			}
		}

		/// <summary>
		/// A rotation drawn evenly from all rotations.
		/// </summary>
		public static Quaternion rotation
		{
			get
			{
				double l_u1 = m_random.NextDouble();
				double l_a = m_random.NextDouble() * 2.0 * Math.PI;
				double l_b = m_random.NextDouble() * 2.0 * Math.PI;
				double l_s1 = Math.Sqrt(1.0 - l_u1);
				double l_s2 = Math.Sqrt(l_u1);
				return new Quaternion((float)(l_s1 * Math.Sin(l_a)), (float)(l_s1 * Math.Cos(l_a)), (float)(l_s2 * Math.Sin(l_b)), (float)(l_s2 * Math.Cos(l_b)));
			}
		}
	}
}
