// Stand-in for the engine's Color32, written for this port: an RGBA colour of bytes.
namespace UnityEngine
{
	/// <summary>
	/// An RGBA colour with byte components (0..255); converts to and from Color.
	/// </summary>
	public partial struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte p_r, byte p_g, byte p_b, byte p_a)
		{
			r = p_r;
			g = p_g;
			b = p_b;
			a = p_a;
		}

		/// <summary>
		/// Each component clamped to 0..1 and scaled to 0..255.
		/// </summary>
		public static implicit operator Color32(Color p_c)
		{
			return new Color32(ToByte(p_c.r), ToByte(p_c.g), ToByte(p_c.b), ToByte(p_c.a));
		}

		public static implicit operator Color(Color32 p_c)
		{
			return new Color(p_c.r / 255f, p_c.g / 255f, p_c.b / 255f, p_c.a / 255f);
		}

		static byte ToByte(float p_f)
		{
			return (byte)Mathf.RoundToInt(Mathf.Clamp01(p_f) * 255f);
		}
	}
}
