// Stand-in for the engine's Quaternion, written for this port: rotations in the engine's
// left-handed, y-up space, Euler angles in degrees applied z, then x, then y.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A rotation as a unit quaternion (x, y, z, w). A positive angle about an axis turns clockwise
	/// when looking along the axis, so 90 degrees about up turns forward into right.
	/// </summary>
	public partial struct Quaternion
	{
		const float EQUAL_DOT = 0.999999f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float p_x, float p_y, float p_z, float p_w)
		{
			x = p_x;
			y = p_y;
			z = p_z;
			w = p_w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>
		/// The rotation as Euler angles in degrees, each in 0..360: z (roll) applies first, then x
		/// (pitch), then y (yaw). Setting it replaces the rotation.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				// Elements of the rotation matrix R = Ry * Rx * Rz that the angles come from.
				double l_m02 = 2.0 * ((double)x * z + (double)w * y);
				double l_m22 = 1.0 - 2.0 * ((double)x * x + (double)y * y);
				double l_m12 = 2.0 * ((double)y * z - (double)w * x);
				double l_m10 = 2.0 * ((double)x * y + (double)w * z);
				double l_m11 = 1.0 - 2.0 * ((double)x * x + (double)z * z);
				double l_cosX = Math.Sqrt(l_m02 * l_m02 + l_m22 * l_m22);
				double l_x = Math.Atan2(-l_m12, l_cosX);
				double l_y;
				double l_z;
				if (l_cosX > 1E-6)
				{
					l_y = Math.Atan2(l_m02, l_m22);
					l_z = Math.Atan2(l_m10, l_m11);
				}
				else
				{
					// Looking straight up or down: yaw and roll turn about the same axis, so the
					// whole turn goes to yaw.
					double l_m00 = 1.0 - 2.0 * ((double)y * y + (double)z * z);
					double l_m20 = 2.0 * ((double)x * z - (double)w * y);
					l_y = Math.Atan2(-l_m20, l_m00);
					l_z = 0.0;
				}
				return new Vector3(WrapDegrees(l_x), WrapDegrees(l_y), WrapDegrees(l_z));
			}
			set { this = Euler(value); }
		}

		static float WrapDegrees(double p_radians)
		{
			float l_degrees = (float)(p_radians * 180.0 / Math.PI);
			l_degrees %= 360f;
			if (l_degrees < 0f) l_degrees += 360f;
			// 360 from rounding, and -0, both read as 0.
			if (l_degrees >= 360f || l_degrees == 0f) l_degrees = 0f;
			return l_degrees;
		}

		/// <summary>
		/// Rotation by z degrees about forward, then x about right, then y about up.
		/// </summary>
		public static Quaternion Euler(float p_x, float p_y, float p_z)
		{
			return AngleAxis(p_y, Vector3.up) * AngleAxis(p_x, Vector3.right) * AngleAxis(p_z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 p_euler) { return Euler(p_euler.x, p_euler.y, p_euler.z); }

		/// <summary>
		/// Rotation of p_angle degrees about p_axis; identity for a zero axis.
		/// </summary>
		public static Quaternion AngleAxis(float p_angle, Vector3 p_axis)
		{
			Vector3 l_axis = p_axis.normalized;
			if (l_axis.sqrMagnitude == 0f) return identity;
			double l_half = p_angle * Math.PI / 360.0;
			float l_sin = (float)Math.Sin(l_half);
			return new Quaternion(l_axis.x * l_sin, l_axis.y * l_sin, l_axis.z * l_sin, (float)Math.Cos(l_half));
		}

		/// <summary>
		/// The opposite rotation.
		/// </summary>
		public static Quaternion Inverse(Quaternion p_rotation)
		{
			float l_sqr = Dot(p_rotation, p_rotation);
			if (l_sqr == 0f) return p_rotation;
			return new Quaternion(-p_rotation.x / l_sqr, -p_rotation.y / l_sqr, -p_rotation.z / l_sqr, p_rotation.w / l_sqr);
		}

		public static Quaternion LookRotation(Vector3 p_forward) { return LookRotation(p_forward, Vector3.up); }

		/// <summary>
		/// The rotation that turns forward into p_forward with its up as close to p_upwards as
		/// possible; identity for a zero p_forward. When p_forward is along p_upwards, the shortest
		/// turn from forward is taken.
		/// </summary>
		public static Quaternion LookRotation(Vector3 p_forward, Vector3 p_upwards)
		{
			Vector3 l_z = p_forward.normalized;
			if (l_z.sqrMagnitude == 0f) return identity;
			Vector3 l_x = Vector3.Cross(p_upwards, l_z);
			if (l_x.sqrMagnitude < 1E-10f) return FromToRotation(Vector3.forward, l_z);
			l_x = l_x.normalized;
			Vector3 l_y = Vector3.Cross(l_z, l_x);
			return FromAxes(l_x, l_y, l_z);
		}

		/// <summary>
		/// The rotation whose matrix has the given columns (right, up and forward of the result).
		/// </summary>
		static Quaternion FromAxes(Vector3 p_x, Vector3 p_y, Vector3 p_z)
		{
			double l_m00 = p_x.x, l_m01 = p_y.x, l_m02 = p_z.x;
			double l_m10 = p_x.y, l_m11 = p_y.y, l_m12 = p_z.y;
			double l_m20 = p_x.z, l_m21 = p_y.z, l_m22 = p_z.z;
			double l_trace = l_m00 + l_m11 + l_m22;
			double l_s;
			if (l_trace > 0.0)
			{
				l_s = Math.Sqrt(l_trace + 1.0) * 2.0;
				return Make((l_m21 - l_m12) / l_s, (l_m02 - l_m20) / l_s, (l_m10 - l_m01) / l_s, 0.25 * l_s);
			}
			if (l_m00 > l_m11 && l_m00 > l_m22)
			{
				l_s = Math.Sqrt(1.0 + l_m00 - l_m11 - l_m22) * 2.0;
				return Make(0.25 * l_s, (l_m01 + l_m10) / l_s, (l_m02 + l_m20) / l_s, (l_m21 - l_m12) / l_s);
			}
			if (l_m11 > l_m22)
			{
				l_s = Math.Sqrt(1.0 + l_m11 - l_m00 - l_m22) * 2.0;
				return Make((l_m01 + l_m10) / l_s, 0.25 * l_s, (l_m12 + l_m21) / l_s, (l_m02 - l_m20) / l_s);
			}
			l_s = Math.Sqrt(1.0 + l_m22 - l_m00 - l_m11) * 2.0;
			return Make((l_m02 + l_m20) / l_s, (l_m12 + l_m21) / l_s, 0.25 * l_s, (l_m10 - l_m01) / l_s);
		}

		static Quaternion Make(double p_x, double p_y, double p_z, double p_w)
		{
			return new Quaternion((float)p_x, (float)p_y, (float)p_z, (float)p_w);
		}

		/// <summary>
		/// The shortest rotation that turns direction p_from into direction p_to.
		/// </summary>
		public static Quaternion FromToRotation(Vector3 p_from, Vector3 p_to)
		{
			Vector3 l_a = p_from.normalized;
			Vector3 l_b = p_to.normalized;
			if (l_a.sqrMagnitude == 0f || l_b.sqrMagnitude == 0f) return identity;
			float l_dot = Vector3.Dot(l_a, l_b);
			if (l_dot >= 1f - 1E-6f) return identity;
			if (l_dot <= -1f + 1E-6f)
			{
				// Opposite directions: half a turn about any axis across p_from.
				Vector3 l_axis = Vector3.Cross(Vector3.right, l_a);
				if (l_axis.sqrMagnitude < 1E-6f) l_axis = Vector3.Cross(Vector3.up, l_a);
				return AngleAxis(180f, l_axis);
			}
			Vector3 l_cross = Vector3.Cross(l_a, l_b);
			return Normalize(new Quaternion(l_cross.x, l_cross.y, l_cross.z, 1f + l_dot));
		}

		/// <summary>
		/// The angle in degrees (0..180) of the turn from p_a to p_b.
		/// </summary>
		public static float Angle(Quaternion p_a, Quaternion p_b)
		{
			float l_dot = Math.Min(Math.Abs(Dot(p_a, p_b)), 1f);
			if (l_dot > EQUAL_DOT) return 0f;
			return (float)(Math.Acos(l_dot) * 2.0 * 180.0 / Math.PI);
		}

		/// <summary>
		/// Spherical blend from p_a to p_b along the shortest way, t clamped to 0..1.
		/// </summary>
		public static Quaternion Slerp(Quaternion p_a, Quaternion p_b, float p_t)
		{
			return SlerpUnclamped(p_a, p_b, Mathf.Clamp01(p_t));
		}

		static Quaternion SlerpUnclamped(Quaternion p_a, Quaternion p_b, float p_t)
		{
			double l_dot = Dot(p_a, p_b);
			if (l_dot < 0.0)
			{
				p_b = new Quaternion(-p_b.x, -p_b.y, -p_b.z, -p_b.w);
				l_dot = -l_dot;
			}
			double l_wa;
			double l_wb;
			if (l_dot > 0.9999)
			{
				l_wa = 1.0 - p_t;
				l_wb = p_t;
			}
			else
			{
				double l_theta = Math.Acos(l_dot);
				double l_sin = Math.Sin(l_theta);
				l_wa = Math.Sin((1.0 - p_t) * l_theta) / l_sin;
				l_wb = Math.Sin(p_t * l_theta) / l_sin;
			}
			return Normalize(Make(l_wa * p_a.x + l_wb * p_b.x, l_wa * p_a.y + l_wb * p_b.y, l_wa * p_a.z + l_wb * p_b.z, l_wa * p_a.w + l_wb * p_b.w));
		}

		/// <summary>
		/// Blends the components from p_a to p_b along the shortest way and normalises, t clamped to
		/// 0..1; cheaper than Slerp and uneven in speed.
		/// </summary>
		public static Quaternion Lerp(Quaternion p_a, Quaternion p_b, float p_t)
		{
			float l_t = Mathf.Clamp01(p_t);
			float l_sign = Dot(p_a, p_b) < 0f ? -1f : 1f;
			float l_wa = 1f - l_t;
			float l_wb = l_t * l_sign;
			return Normalize(new Quaternion(l_wa * p_a.x + l_wb * p_b.x, l_wa * p_a.y + l_wb * p_b.y, l_wa * p_a.z + l_wb * p_b.z, l_wa * p_a.w + l_wb * p_b.w));
		}

		/// <summary>
		/// Turns p_from toward p_to by at most p_maxDegrees, without passing it.
		/// </summary>
		public static Quaternion RotateTowards(Quaternion p_from, Quaternion p_to, float p_maxDegrees)
		{
			float l_angle = Angle(p_from, p_to);
			if (l_angle == 0f) return p_to;
			return SlerpUnclamped(p_from, p_to, Math.Min(1f, p_maxDegrees / l_angle));
		}

		static float Dot(Quaternion p_a, Quaternion p_b)
		{
			return p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z + p_a.w * p_b.w;
		}

		static Quaternion Normalize(Quaternion p_q)
		{
			float l_length = (float)Math.Sqrt(Dot(p_q, p_q));
			if (l_length < Mathf.Epsilon) return identity;
			return new Quaternion(p_q.x / l_length, p_q.y / l_length, p_q.z / l_length, p_q.w / l_length);
		}

		/// <summary>
		/// p_rhs applied first, then p_lhs.
		/// </summary>
		public static Quaternion operator *(Quaternion p_lhs, Quaternion p_rhs)
		{
			return new Quaternion(
				p_lhs.w * p_rhs.x + p_lhs.x * p_rhs.w + p_lhs.y * p_rhs.z - p_lhs.z * p_rhs.y,
				p_lhs.w * p_rhs.y - p_lhs.x * p_rhs.z + p_lhs.y * p_rhs.w + p_lhs.z * p_rhs.x,
				p_lhs.w * p_rhs.z + p_lhs.x * p_rhs.y - p_lhs.y * p_rhs.x + p_lhs.z * p_rhs.w,
				p_lhs.w * p_rhs.w - p_lhs.x * p_rhs.x - p_lhs.y * p_rhs.y - p_lhs.z * p_rhs.z);
		}

		/// <summary>
		/// p_point rotated by p_rotation.
		/// </summary>
		public static Vector3 operator *(Quaternion p_rotation, Vector3 p_point)
		{
			float l_x2 = p_rotation.x * 2f, l_y2 = p_rotation.y * 2f, l_z2 = p_rotation.z * 2f;
			float l_xx = p_rotation.x * l_x2, l_yy = p_rotation.y * l_y2, l_zz = p_rotation.z * l_z2;
			float l_xy = p_rotation.x * l_y2, l_xz = p_rotation.x * l_z2, l_yz = p_rotation.y * l_z2;
			float l_wx = p_rotation.w * l_x2, l_wy = p_rotation.w * l_y2, l_wz = p_rotation.w * l_z2;
			return new Vector3(
				(1f - (l_yy + l_zz)) * p_point.x + (l_xy - l_wz) * p_point.y + (l_xz + l_wy) * p_point.z,
				(l_xy + l_wz) * p_point.x + (1f - (l_xx + l_zz)) * p_point.y + (l_yz - l_wx) * p_point.z,
				(l_xz - l_wy) * p_point.x + (l_yz + l_wx) * p_point.y + (1f - (l_xx + l_yy)) * p_point.z);
		}

		/// <summary>
		/// True when the two rotations are the same within float rounding.
		/// </summary>
		public static bool operator ==(Quaternion p_a, Quaternion p_b) { return Dot(p_a, p_b) > EQUAL_DOT; }
		public static bool operator !=(Quaternion p_a, Quaternion p_b) { return !(p_a == p_b); }

		public override bool Equals(object p_other)
		{
			if (!(p_other is Quaternion)) return false;
			Quaternion l_other = (Quaternion)p_other;
			return x.Equals(l_other.x) && y.Equals(l_other.y) && z.Equals(l_other.z) && w.Equals(l_other.w);
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
