// Stand-in for the engine's Texture2D, written for this port: a texture whose pixels a script can
// set; Apply is where the engine would upload them to the graphics card, so here it does nothing.
namespace UnityEngine
{
	public partial class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int p_width, int p_height, TextureFormat p_format, bool p_mipmap)
		{
			width = p_width;
			height = p_height;
			m_pixels = new Color[p_width * p_height];
		}

		public void SetPixel(int p_x, int p_y, Color p_color)
		{
			if (p_x < 0 || p_y < 0 || p_x >= width || p_y >= height) return;
			m_pixels[p_y * width + p_x] = p_color;
		}

		public void Apply()
		{
		}

		internal override Object CloneObject()
		{
			Texture2D __copy = (Texture2D)base.CloneObject();
			__copy.m_pixels = (Color[])m_pixels.Clone();
			return __copy;
		}
	}
}
