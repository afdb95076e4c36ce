// Stand-in for the engine's Mathf, written for this port: float math helpers in degrees where
// angles are involved.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float math helpers as the engine offers them.
	/// </summary>
	public static partial class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		/// <summary>The smallest positive float.</summary>
		public const float Epsilon = float.Epsilon;

		public static float Abs(float p_f) { return Math.Abs(p_f); }
		public static int Abs(int p_value) { return Math.Abs(p_value); }

		public static float Min(float p_a, float p_b) { return p_a < p_b ? p_a : p_b; }
		public static int Min(int p_a, int p_b) { return p_a < p_b ? p_a : p_b; }
		public static float Max(float p_a, float p_b) { return p_a > p_b ? p_a : p_b; }
		public static int Max(int p_a, int p_b) { return p_a > p_b ? p_a : p_b; }

		/// <summary>
		/// The smallest of the values, 0 when there are none.
		/// </summary>
		public static float Min(params float[] p_values)
		{
			if (p_values.Length == 0) return 0f;
			float l_min = p_values[0];
			for (int i = 1; i < p_values.Length; i++) if (p_values[i] < l_min) l_min = p_values[i];
			return l_min;
		}

		/// <summary>
		/// The largest of the values, 0 when there are none.
		/// </summary>
		public static float Max(params float[] p_values)
		{
			if (p_values.Length == 0) return 0f;
			float l_max = p_values[0];
			for (int i = 1; i < p_values.Length; i++) if (p_values[i] > l_max) l_max = p_values[i];
			return l_max;
		}

		public static float Clamp(float p_value, float p_min, float p_max)
		{
			if (p_value < p_min) return p_min;
			if (p_value > p_max) return p_max;
			return p_value;
		}

		public static int Clamp(int p_value, int p_min, int p_max)
		{
			if (p_value < p_min) return p_min;
			if (p_value > p_max) return p_max;
			return p_value;
		}

		public static float Clamp01(float p_value) { return Clamp(p_value, 0f, 1f); }

		/// <summary>
		/// Linear blend from p_a to p_b, t clamped to 0..1.
		/// </summary>
		public static float Lerp(float p_a, float p_b, float p_t) { return p_a + (p_b - p_a) * Clamp01(p_t); }

		/// <summary>
		/// Blends two angles in degrees along the shortest way round.
		/// </summary>
		public static float LerpAngle(float p_a, float p_b, float p_t)
		{
			return p_a + DeltaAngle(p_a, p_b) * Clamp01(p_t);
		}

		/// <summary>
		/// Where p_value lies between p_a and p_b, clamped to 0..1; 0 when p_a equals p_b.
		/// </summary>
		public static float InverseLerp(float p_a, float p_b, float p_value)
		{
			if (p_a == p_b) return 0f;
			return Clamp01((p_value - p_a) / (p_b - p_a));
		}

		/// <summary>
		/// Moves p_current toward p_target by at most p_maxDelta, without passing it.
		/// </summary>
		public static float MoveTowards(float p_current, float p_target, float p_maxDelta)
		{
			if (Math.Abs(p_target - p_current) <= p_maxDelta) return p_target;
			return p_current + Math.Sign(p_target - p_current) * p_maxDelta;
		}

		/// <summary>
		/// Critically damped spring toward p_target that reaches it in about p_smoothTime seconds
		/// and never overshoots; p_velocity carries the speed from one call to the next.
		/// </summary>
		public static float SmoothDamp(float p_current, float p_target, ref float p_velocity, float p_smoothTime, float p_maxSpeed, float p_deltaTime)
		{
			p_smoothTime = Max(0.0001f, p_smoothTime);
			float l_omega = 2f / p_smoothTime;
			float l_x = l_omega * p_deltaTime;
			// Polynomial approximation of exp(-x), good for the small steps of a frame.
			float l_decay = 1f / (1f + l_x + 0.48f * l_x * l_x + 0.235f * l_x * l_x * l_x);
			float l_maxChange = p_maxSpeed * p_smoothTime;
			float l_change = Clamp(p_current - p_target, -l_maxChange, l_maxChange);
			float l_target = p_current - l_change;
			float l_temp = (p_velocity + l_omega * l_change) * p_deltaTime;
			p_velocity = (p_velocity - l_omega * l_temp) * l_decay;
			float l_result = l_target + (l_change + l_temp) * l_decay;
			// Stops on the original target instead of passing it.
			if ((p_target - p_current > 0f) == (l_result > p_target))
			{
				l_result = p_target;
				p_velocity = 0f;
			}
			return l_result;
		}

		public static float Sin(float p_f) { return (float)Math.Sin(p_f); }
		public static float Cos(float p_f) { return (float)Math.Cos(p_f); }
		public static float Tan(float p_f) { return (float)Math.Tan(p_f); }
		public static float Asin(float p_f) { return (float)Math.Asin(p_f); }
		public static float Acos(float p_f) { return (float)Math.Acos(p_f); }
		public static float Atan(float p_f) { return (float)Math.Atan(p_f); }
		public static float Atan2(float p_y, float p_x) { return (float)Math.Atan2(p_y, p_x); }
		public static float Sqrt(float p_f) { return (float)Math.Sqrt(p_f); }
		public static float Pow(float p_f, float p_p) { return (float)Math.Pow(p_f, p_p); }
		public static float Exp(float p_power) { return (float)Math.Exp(p_power); }
		public static float Log(float p_f) { return (float)Math.Log(p_f); }
		public static float Log(float p_f, float p_base) { return (float)Math.Log(p_f, p_base); }
		public static float Floor(float p_f) { return (float)Math.Floor(p_f); }
		public static float Ceil(float p_f) { return (float)Math.Ceiling(p_f); }
		/// <summary>Rounds to the nearest whole number, halves to the even one.</summary>
		public static float Round(float p_f) { return (float)Math.Round(p_f); }
		public static int FloorToInt(float p_f) { return (int)Math.Floor(p_f); }
		public static int CeilToInt(float p_f) { return (int)Math.Ceiling(p_f); }
		/// <summary>Rounds to the nearest int, halves to the even one.</summary>
		public static int RoundToInt(float p_f) { return (int)Math.Round(p_f); }

		/// <summary>
		/// 1 for zero and above, -1 below zero.
		/// </summary>
		public static float Sign(float p_f) { return p_f >= 0f ? 1f : -1f; }

		/// <summary>
		/// Wraps p_t into 0..p_length.
		/// </summary>
		public static float Repeat(float p_t, float p_length)
		{
			return Clamp(p_t - Floor(p_t / p_length) * p_length, 0f, p_length);
		}

		/// <summary>
		/// Goes from 0 up to p_length and back down as p_t grows.
		/// </summary>
		public static float PingPong(float p_t, float p_length)
		{
			p_t = Repeat(p_t, p_length * 2f);
			return p_length - Math.Abs(p_t - p_length);
		}

		/// <summary>
		/// The shortest signed difference from angle p_current to angle p_target, in -180..180.
		/// </summary>
		public static float DeltaAngle(float p_current, float p_target)
		{
			float l_delta = Repeat(p_target - p_current, 360f);
			if (l_delta > 180f) l_delta -= 360f;
			return l_delta;
		}

		/// <summary>
		/// True when the two floats differ by no more than float rounding would explain.
		/// </summary>
		public static bool Approximately(float p_a, float p_b)
		{
			return Math.Abs(p_b - p_a) < Max(1E-06f * Max(Math.Abs(p_a), Math.Abs(p_b)), Epsilon * 8f);
		}
	}
}
