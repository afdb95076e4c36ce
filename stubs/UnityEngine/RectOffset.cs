// Stand-in for the engine's RectOffset, written for this port: four int margins, as a GUIStyle's
// border, margin or padding.
namespace UnityEngine
{
	/// <summary>
	/// Margins in pixels on each side of a rectangle. A class, so a style's border can be changed in
	/// place.
	/// </summary>
	public partial class RectOffset
	{
		int m_left;
		int m_right;
		int m_top;
		int m_bottom;

		public RectOffset()
		{
		}

		public RectOffset(int p_left, int p_right, int p_top, int p_bottom)
		{
			m_left = p_left;
			m_right = p_right;
			m_top = p_top;
			m_bottom = p_bottom;
		}

		public int left { get { return m_left; } set { m_left = value; } }
		public int right { get { return m_right; } set { m_right = value; } }
		public int top { get { return m_top; } set { m_top = value; } }
		public int bottom { get { return m_bottom; } set { m_bottom = value; } }

		/// <summary>left + right.</summary>
		public int horizontal { get { return m_left + m_right; } }
		/// <summary>top + bottom.</summary>
		public int vertical { get { return m_top + m_bottom; } }
	}
}
