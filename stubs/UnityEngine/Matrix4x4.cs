// Stand-in for the engine's Matrix4x4, written for this port: a float 4x4 matrix acting on column
// vectors, its fields named mRC (m03 is row 0, column 3: the x of a translation).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A 4x4 transformation matrix. Points are column vectors multiplied on the right; the index
	/// [i] runs down the columns (i = row + column * 4), as the engine stores it.
	/// </summary>
	public partial struct Matrix4x4
	{
		public float m00;
		public float m10;
		public float m20;
		public float m30;
		public float m01;
		public float m11;
		public float m21;
		public float m31;
		public float m02;
		public float m12;
		public float m22;
		public float m32;
		public float m03;
		public float m13;
		public float m23;
		public float m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 l_m = new Matrix4x4();
				l_m.m00 = 1f;
				l_m.m11 = 1f;
				l_m.m22 = 1f;
				l_m.m33 = 1f;
				return l_m;
			}
		}

		public float this[int p_row, int p_column]
		{
			get { return this[p_row + p_column * 4]; }
			set { this[p_row + p_column * 4] = value; }
		}

		public float this[int p_index]
		{
			get
			{
				switch (p_index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Matrix4x4 index " + p_index);
				}
			}
			set
			{
				switch (p_index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Matrix4x4 index " + p_index);
				}
			}
		}

		public Vector4 GetColumn(int p_i) { return new Vector4(this[0, p_i], this[1, p_i], this[2, p_i], this[3, p_i]); }
		public Vector4 GetRow(int p_i) { return new Vector4(this[p_i, 0], this[p_i, 1], this[p_i, 2], this[p_i, 3]); }

		public void SetColumn(int p_i, Vector4 p_v)
		{
			this[0, p_i] = p_v.x;
			this[1, p_i] = p_v.y;
			this[2, p_i] = p_v.z;
			this[3, p_i] = p_v.w;
		}

		public void SetRow(int p_i, Vector4 p_v)
		{
			this[p_i, 0] = p_v.x;
			this[p_i, 1] = p_v.y;
			this[p_i, 2] = p_v.z;
			this[p_i, 3] = p_v.w;
		}

		public Matrix4x4 transpose
		{
			get
			{
				Matrix4x4 l_m = new Matrix4x4();
				for (int l_row = 0; l_row < 4; l_row++)
					for (int l_column = 0; l_column < 4; l_column++)
						l_m[l_row, l_column] = this[l_column, l_row];
				return l_m;
			}
		}

		/// <summary>
		/// The inverse matrix; all zeros when the matrix cannot be inverted.
		/// </summary>
		public Matrix4x4 inverse
		{
			get
			{
				// Gauss-Jordan elimination with partial pivoting, in double, on [this | identity].
				double[,] l_a = new double[4, 8];
				for (int l_row = 0; l_row < 4; l_row++)
				{
					for (int l_column = 0; l_column < 4; l_column++) l_a[l_row, l_column] = this[l_row, l_column];
					l_a[l_row, 4 + l_row] = 1.0;
				}
				Matrix4x4 l_m = new Matrix4x4();
				for (int l_column = 0; l_column < 4; l_column++)
				{
					int l_pivot = l_column;
					for (int l_row = l_column + 1; l_row < 4; l_row++)
						if (Math.Abs(l_a[l_row, l_column]) > Math.Abs(l_a[l_pivot, l_column])) l_pivot = l_row;
					if (l_a[l_pivot, l_column] == 0.0) return l_m;
					if (l_pivot != l_column)
					{
						for (int k = 0; k < 8; k++)
						{
							double l_swap = l_a[l_column, k];
							l_a[l_column, k] = l_a[l_pivot, k];
							l_a[l_pivot, k] = l_swap;
						}
					}
					double l_scale = 1.0 / l_a[l_column, l_column];
					for (int k = 0; k < 8; k++) l_a[l_column, k] *= l_scale;
					for (int l_row = 0; l_row < 4; l_row++)
					{
						if (l_row == l_column) continue;
						double l_factor = l_a[l_row, l_column];
						if (l_factor == 0.0) continue;
						for (int k = 0; k < 8; k++) l_a[l_row, k] -= l_factor * l_a[l_column, k];
					}
				}
				for (int l_row = 0; l_row < 4; l_row++)
					for (int l_column = 0; l_column < 4; l_column++)
						l_m[l_row, l_column] = (float)l_a[l_row, 4 + l_column];
				return l_m;
			}
		}

		/// <summary>
		/// Translation, rotation and scale: scales first, then rotates, then moves by p_position.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 p_position, Quaternion p_rotation, Vector3 p_scale)
		{
			float l_x = p_rotation.x, l_y = p_rotation.y, l_z = p_rotation.z, l_w = p_rotation.w;
			Matrix4x4 l_m = new Matrix4x4();
			l_m.m00 = (1f - 2f * (l_y * l_y + l_z * l_z)) * p_scale.x;
			l_m.m10 = 2f * (l_x * l_y + l_w * l_z) * p_scale.x;
			l_m.m20 = 2f * (l_x * l_z - l_w * l_y) * p_scale.x;
			l_m.m01 = 2f * (l_x * l_y - l_w * l_z) * p_scale.y;
			l_m.m11 = (1f - 2f * (l_x * l_x + l_z * l_z)) * p_scale.y;
			l_m.m21 = 2f * (l_y * l_z + l_w * l_x) * p_scale.y;
			l_m.m02 = 2f * (l_x * l_z + l_w * l_y) * p_scale.z;
			l_m.m12 = 2f * (l_y * l_z - l_w * l_x) * p_scale.z;
			l_m.m22 = (1f - 2f * (l_x * l_x + l_y * l_y)) * p_scale.z;
			l_m.m03 = p_position.x;
			l_m.m13 = p_position.y;
			l_m.m23 = p_position.z;
			l_m.m33 = 1f;
			return l_m;
		}

		/// <summary>
		/// Orthographic projection of the box left..right, bottom..top, -near..-far of a camera that
		/// looks down its negative z, into the cube -1..1 (the engine's projection convention).
		/// </summary>
		public static Matrix4x4 Ortho(float p_left, float p_right, float p_bottom, float p_top, float p_zNear, float p_zFar)
		{
			Matrix4x4 l_m = identity;
			l_m.m00 = 2f / (p_right - p_left);
			l_m.m11 = 2f / (p_top - p_bottom);
			l_m.m22 = -2f / (p_zFar - p_zNear);
			l_m.m03 = -(p_right + p_left) / (p_right - p_left);
			l_m.m13 = -(p_top + p_bottom) / (p_top - p_bottom);
			l_m.m23 = -(p_zFar + p_zNear) / (p_zFar - p_zNear);
			return l_m;
		}

		/// <summary>
		/// Perspective projection with a vertical field of view in degrees, for a camera that looks
		/// down its negative z: after MultiplyPoint, near maps to z -1 and far to z 1.
		/// </summary>
		public static Matrix4x4 Perspective(float p_fov, float p_aspect, float p_zNear, float p_zFar)
		{
			float l_cot = 1f / (float)Math.Tan(p_fov * Math.PI / 360.0);
			Matrix4x4 l_m = new Matrix4x4();
			l_m.m00 = l_cot / p_aspect;
			l_m.m11 = l_cot;
			l_m.m22 = (p_zFar + p_zNear) / (p_zNear - p_zFar);
			l_m.m23 = 2f * p_zFar * p_zNear / (p_zNear - p_zFar);
			l_m.m32 = -1f;
			return l_m;
		}

		/// <summary>
		/// p_point transformed, divided by the resulting w (for projections).
		/// </summary>
		public Vector3 MultiplyPoint(Vector3 p_point)
		{
			float l_w = m30 * p_point.x + m31 * p_point.y + m32 * p_point.z + m33;
			Vector3 l_v = MultiplyPoint3x4(p_point);
			return l_v / l_w;
		}

		/// <summary>
		/// p_point transformed by rotation, scale and translation only (the last row is ignored).
		/// </summary>
		public Vector3 MultiplyPoint3x4(Vector3 p_point)
		{
			return new Vector3(
				m00 * p_point.x + m01 * p_point.y + m02 * p_point.z + m03,
				m10 * p_point.x + m11 * p_point.y + m12 * p_point.z + m13,
				m20 * p_point.x + m21 * p_point.y + m22 * p_point.z + m23);
		}

		/// <summary>
		/// p_vector transformed without translation.
		/// </summary>
		public Vector3 MultiplyVector(Vector3 p_vector)
		{
			return new Vector3(
				m00 * p_vector.x + m01 * p_vector.y + m02 * p_vector.z,
				m10 * p_vector.x + m11 * p_vector.y + m12 * p_vector.z,
				m20 * p_vector.x + m21 * p_vector.y + m22 * p_vector.z);
		}

		/// <summary>
		/// p_rhs applied first, then p_lhs.
		/// </summary>
		public static Matrix4x4 operator *(Matrix4x4 p_lhs, Matrix4x4 p_rhs)
		{
			Matrix4x4 l_m = new Matrix4x4();
			for (int l_row = 0; l_row < 4; l_row++)
			{
				for (int l_column = 0; l_column < 4; l_column++)
				{
					float l_sum = 0f;
					for (int k = 0; k < 4; k++) l_sum += p_lhs[l_row, k] * p_rhs[k, l_column];
					l_m[l_row, l_column] = l_sum;
				}
			}
			return l_m;
		}

		public static Vector4 operator *(Matrix4x4 p_lhs, Vector4 p_v)
		{
			return new Vector4(
				p_lhs.m00 * p_v.x + p_lhs.m01 * p_v.y + p_lhs.m02 * p_v.z + p_lhs.m03 * p_v.w,
				p_lhs.m10 * p_v.x + p_lhs.m11 * p_v.y + p_lhs.m12 * p_v.z + p_lhs.m13 * p_v.w,
				p_lhs.m20 * p_v.x + p_lhs.m21 * p_v.y + p_lhs.m22 * p_v.z + p_lhs.m23 * p_v.w,
				p_lhs.m30 * p_v.x + p_lhs.m31 * p_v.y + p_lhs.m32 * p_v.z + p_lhs.m33 * p_v.w);
		}
	}
}
