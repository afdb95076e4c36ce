// Stand-in for the engine's Vector3, written for this port: a float 3D vector in the engine's
// left-handed, y-up space.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A point or direction in 3D; == compares within a small tolerance, as the engine does.
	/// </summary>
	public partial struct Vector3
	{
		const float EQUAL_SQR_DISTANCE = 1E-10f;

		public float x;
		public float y;
		public float z;

		public float this[int p_index]
		{
			get { return p_index == 0 ? x : p_index == 1 ? y : z; }
			set { if (p_index == 0) x = value; else if (p_index == 1) y = value; else z = value; }
		}

		public Vector3(float p_x, float p_y, float p_z)
		{
			x = p_x;
			y = p_y;
			z = p_z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		/// <summary>
		/// This vector with length 1, or zero when it is too short to have a direction.
		/// </summary>
		public Vector3 normalized { get { return Normalize(this); } }

		public void Normalize()
		{
			this = Normalize(this);
		}

		public static Vector3 Normalize(Vector3 p_value)
		{
			float l_length = p_value.magnitude;
			if (l_length > 1E-05f) return p_value / l_length;
			return zero;
		}

		public static float Dot(Vector3 p_a, Vector3 p_b) { return p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z; }

		public static Vector3 Cross(Vector3 p_a, Vector3 p_b)
		{
			return new Vector3(p_a.y * p_b.z - p_a.z * p_b.y, p_a.z * p_b.x - p_a.x * p_b.z, p_a.x * p_b.y - p_a.y * p_b.x);
		}

		public static float Distance(Vector3 p_a, Vector3 p_b) { return (p_a - p_b).magnitude; }
		public static float SqrMagnitude(Vector3 p_value) { return p_value.sqrMagnitude; }

		/// <summary>
		/// The angle in degrees (0..180) between the two directions.
		/// </summary>
		public static float Angle(Vector3 p_from, Vector3 p_to)
		{
			float l_cos = Mathf.Clamp(Dot(p_from.normalized, p_to.normalized), -1f, 1f);
			return (float)Math.Acos(l_cos) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Linear blend from p_a to p_b, t clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 p_a, Vector3 p_b, float p_t)
		{
			return p_a + (p_b - p_a) * Mathf.Clamp01(p_t);
		}

		/// <summary>
		/// Moves p_current toward p_target by at most p_maxDistance, without passing it.
		/// </summary>
		public static Vector3 MoveTowards(Vector3 p_current, Vector3 p_target, float p_maxDistance)
		{
			Vector3 l_delta = p_target - p_current;
			float l_length = l_delta.magnitude;
			if (l_length <= p_maxDistance || l_length == 0f) return p_target;
			return p_current + l_delta / l_length * p_maxDistance;
		}

		/// <summary>
		/// Component by component product.
		/// </summary>
		public static Vector3 Scale(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z); }

		public void Scale(Vector3 p_scale)
		{
			x *= p_scale.x;
			y *= p_scale.y;
			z *= p_scale.z;
		}

		/// <summary>
		/// The part of p_vector along p_onNormal; zero when p_onNormal is zero.
		/// </summary>
		public static Vector3 Project(Vector3 p_vector, Vector3 p_onNormal)
		{
			float l_sqr = Dot(p_onNormal, p_onNormal);
			if (l_sqr < Mathf.Epsilon) return zero;
			return p_onNormal * (Dot(p_vector, p_onNormal) / l_sqr);
		}

		/// <summary>
		/// p_vector shortened to p_maxLength when it is longer.
		/// </summary>
		public static Vector3 ClampMagnitude(Vector3 p_vector, float p_maxLength)
		{
			if (p_vector.sqrMagnitude > p_maxLength * p_maxLength) return p_vector.normalized * p_maxLength;
			return p_vector;
		}

		public static Vector3 Min(Vector3 p_a, Vector3 p_b) { return new Vector3(Math.Min(p_a.x, p_b.x), Math.Min(p_a.y, p_b.y), Math.Min(p_a.z, p_b.z)); }
		public static Vector3 Max(Vector3 p_a, Vector3 p_b) { return new Vector3(Math.Max(p_a.x, p_b.x), Math.Max(p_a.y, p_b.y), Math.Max(p_a.z, p_b.z)); }

		public static Vector3 operator +(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z); }
		public static Vector3 operator -(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z); }
		public static Vector3 operator -(Vector3 p_a) { return new Vector3(-p_a.x, -p_a.y, -p_a.z); }
		public static Vector3 operator *(Vector3 p_a, float p_d) { return new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d); }
		public static Vector3 operator *(float p_d, Vector3 p_a) { return new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d); }
		public static Vector3 operator /(Vector3 p_a, float p_d) { return new Vector3(p_a.x / p_d, p_a.y / p_d, p_a.z / p_d); }
		public static bool operator ==(Vector3 p_a, Vector3 p_b) { return (p_a - p_b).sqrMagnitude < EQUAL_SQR_DISTANCE; }
		public static bool operator !=(Vector3 p_a, Vector3 p_b) { return !(p_a == p_b); }

		public override bool Equals(object p_other)
		{
			if (!(p_other is Vector3)) return false;
			Vector3 l_other = (Vector3)p_other;
			return x.Equals(l_other.x) && y.Equals(l_other.y) && z.Equals(l_other.z);
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
