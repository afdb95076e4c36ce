// Stand-in for the engine's Vector2, written for this port: a float 2D vector.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A point or direction in 2D; == compares within a small tolerance, as the engine does.
	/// Converts to and from Vector3 (z dropped or 0).
	/// </summary>
	public partial struct Vector2
	{
		const float EQUAL_SQR_DISTANCE = 1E-10f;

		public float x;
		public float y;

		public Vector2(float p_x, float p_y)
		{
			x = p_x;
			y = p_y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }

		/// <summary>
		/// This vector with length 1, or zero when it is too short to have a direction.
		/// </summary>
		public Vector2 normalized
		{
			get
			{
				float l_length = magnitude;
				if (l_length > 1E-05f) return this / l_length;
				return zero;
			}
		}

		public void Normalize()
		{
			this = normalized;
		}

		public static float Dot(Vector2 p_a, Vector2 p_b) { return p_a.x * p_b.x + p_a.y * p_b.y; }
		public static float Distance(Vector2 p_a, Vector2 p_b) { return (p_a - p_b).magnitude; }

		/// <summary>
		/// Linear blend from p_a to p_b, t clamped to 0..1.
		/// </summary>
		public static Vector2 Lerp(Vector2 p_a, Vector2 p_b, float p_t)
		{
			return p_a + (p_b - p_a) * Mathf.Clamp01(p_t);
		}

		public static Vector2 operator +(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x + p_b.x, p_a.y + p_b.y); }
		public static Vector2 operator -(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x - p_b.x, p_a.y - p_b.y); }
		public static Vector2 operator -(Vector2 p_a) { return new Vector2(-p_a.x, -p_a.y); }
		public static Vector2 operator *(Vector2 p_a, float p_d) { return new Vector2(p_a.x * p_d, p_a.y * p_d); }
		public static Vector2 operator *(float p_d, Vector2 p_a) { return new Vector2(p_a.x * p_d, p_a.y * p_d); }
		public static Vector2 operator /(Vector2 p_a, float p_d) { return new Vector2(p_a.x / p_d, p_a.y / p_d); }
		public static bool operator ==(Vector2 p_a, Vector2 p_b) { return (p_a - p_b).sqrMagnitude < EQUAL_SQR_DISTANCE; }
		public static bool operator !=(Vector2 p_a, Vector2 p_b) { return !(p_a == p_b); }

		public static implicit operator Vector2(Vector3 p_v) { return new Vector2(p_v.x, p_v.y); }
		public static implicit operator Vector3(Vector2 p_v) { return new Vector3(p_v.x, p_v.y, 0f); }

		public override bool Equals(object p_other)
		{
			if (!(p_other is Vector2)) return false;
			Vector2 l_other = (Vector2)p_other;
			return x.Equals(l_other.x) && y.Equals(l_other.y);
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}
}
