// Stand-in for the engine's Vector4, written for this port: four floats, used for clip ranges,
// matrix rows and columns and colours.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Four floats; == compares within a small tolerance, as the engine does. Converts to and from
	/// Vector3 (w dropped or 0).
	/// </summary>
	public partial struct Vector4
	{
		const float EQUAL_SQR_DISTANCE = 1E-10f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float p_x, float p_y, float p_z, float p_w)
		{
			x = p_x;
			y = p_y;
			z = p_z;
			w = p_w;
		}

		public static Vector4 operator +(Vector4 p_a, Vector4 p_b) { return new Vector4(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z, p_a.w + p_b.w); }
		public static Vector4 operator -(Vector4 p_a, Vector4 p_b) { return new Vector4(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z, p_a.w - p_b.w); }
		public static Vector4 operator -(Vector4 p_a) { return new Vector4(-p_a.x, -p_a.y, -p_a.z, -p_a.w); }
		public static Vector4 operator *(Vector4 p_a, float p_d) { return new Vector4(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d, p_a.w * p_d); }
		public static Vector4 operator *(float p_d, Vector4 p_a) { return new Vector4(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d, p_a.w * p_d); }
		public static Vector4 operator /(Vector4 p_a, float p_d) { return new Vector4(p_a.x / p_d, p_a.y / p_d, p_a.z / p_d, p_a.w / p_d); }
		public static bool operator ==(Vector4 p_a, Vector4 p_b)
		{
			Vector4 l_d = p_a - p_b;
			return l_d.x * l_d.x + l_d.y * l_d.y + l_d.z * l_d.z + l_d.w * l_d.w < EQUAL_SQR_DISTANCE;
		}

		public static bool operator !=(Vector4 p_a, Vector4 p_b) { return !(p_a == p_b); }

		public static implicit operator Vector4(Vector3 p_v) { return new Vector4(p_v.x, p_v.y, p_v.z, 0f); }
		public static implicit operator Vector3(Vector4 p_v) { return new Vector3(p_v.x, p_v.y, p_v.z); }

		public override bool Equals(object p_other)
		{
			if (!(p_other is Vector4)) return false;
			Vector4 l_other = (Vector4)p_other;
			return x.Equals(l_other.x) && y.Equals(l_other.y) && z.Equals(l_other.z) && w.Equals(l_other.w);
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
