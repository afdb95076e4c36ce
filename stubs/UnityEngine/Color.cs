// Stand-in for the engine's Color, written for this port: an RGBA colour of floats in 0..1.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// An RGBA colour with float components; == compares within a small tolerance, as the engine
	/// does. Converts to and from Vector4 (r, g, b, a as x, y, z, w).
	/// </summary>
	public partial struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float p_r, float p_g, float p_b, float p_a)
		{
			r = p_r;
			g = p_g;
			b = p_b;
			a = p_a;
		}

		/// <summary>
		/// An opaque colour (alpha 1).
		/// </summary>
		public Color(float p_r, float p_g, float p_b)
		{
			r = p_r;
			g = p_g;
			b = p_b;
			a = 1f;
		}

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
		/// <summary>The engine's yellow, a little warm: (1, 0.92, 0.016, 1).</summary>
		public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }

		/// <summary>
		/// Linear blend from p_a to p_b, t clamped to 0..1.
		/// </summary>
		public static Color Lerp(Color p_a, Color p_b, float p_t)
		{
			p_t = Mathf.Clamp01(p_t);
			return new Color(p_a.r + (p_b.r - p_a.r) * p_t, p_a.g + (p_b.g - p_a.g) * p_t, p_a.b + (p_b.b - p_a.b) * p_t, p_a.a + (p_b.a - p_a.a) * p_t);
		}

		public static Color operator +(Color p_a, Color p_b) { return new Color(p_a.r + p_b.r, p_a.g + p_b.g, p_a.b + p_b.b, p_a.a + p_b.a); }
		public static Color operator -(Color p_a, Color p_b) { return new Color(p_a.r - p_b.r, p_a.g - p_b.g, p_a.b - p_b.b, p_a.a - p_b.a); }
		public static Color operator *(Color p_a, Color p_b) { return new Color(p_a.r * p_b.r, p_a.g * p_b.g, p_a.b * p_b.b, p_a.a * p_b.a); }
		public static Color operator *(Color p_a, float p_f) { return new Color(p_a.r * p_f, p_a.g * p_f, p_a.b * p_f, p_a.a * p_f); }
		public static Color operator *(float p_f, Color p_a) { return new Color(p_a.r * p_f, p_a.g * p_f, p_a.b * p_f, p_a.a * p_f); }
		public static Color operator /(Color p_a, float p_f) { return new Color(p_a.r / p_f, p_a.g / p_f, p_a.b / p_f, p_a.a / p_f); }
		public static bool operator ==(Color p_a, Color p_b) { return (Vector4)p_a == (Vector4)p_b; }
		public static bool operator !=(Color p_a, Color p_b) { return !(p_a == p_b); }

		public static implicit operator Vector4(Color p_c) { return new Vector4(p_c.r, p_c.g, p_c.b, p_c.a); }
		public static implicit operator Color(Vector4 p_v) { return new Color(p_v.x, p_v.y, p_v.z, p_v.w); }

		public override bool Equals(object p_other)
		{
			if (!(p_other is Color)) return false;
			Color l_other = (Color)p_other;
			return r.Equals(l_other.r) && g.Equals(l_other.g) && b.Equals(l_other.b) && a.Equals(l_other.a);
		}

		public override int GetHashCode() { return ((Vector4)this).GetHashCode(); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
