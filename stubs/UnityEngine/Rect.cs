// Stand-in for the engine's Rect, written for this port: a 2D rectangle of floats (position and
// size), y growing downward in GUI space.
namespace UnityEngine
{
	/// <summary>
	/// A rectangle from (x, y) with a width and height. Setting an edge (xMin, xMax, yMin, yMax)
	/// moves that edge only: the opposite edge stays where it was.
	/// </summary>
	public partial struct Rect
	{
		float m_x;
		float m_y;
		float m_width;
		float m_height;

		public Rect(float p_x, float p_y, float p_width, float p_height)
		{
			m_x = p_x;
			m_y = p_y;
			m_width = p_width;
			m_height = p_height;
		}

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } set { m_width = value; } }
		public float height { get { return m_height; } set { m_height = value; } }

		public float xMin
		{
			get { return m_x; }
			set
			{
				float l_xMax = xMax;
				m_x = value;
				m_width = l_xMax - m_x;
			}
		}

		public float yMin
		{
			get { return m_y; }
			set
			{
				float l_yMax = yMax;
				m_y = value;
				m_height = l_yMax - m_y;
			}
		}

		public float xMax { get { return m_x + m_width; } set { m_width = value - m_x; } }
		public float yMax { get { return m_y + m_height; } set { m_height = value - m_y; } }

		/// <summary>
		/// The middle point; setting it moves the rectangle and keeps its size.
		/// </summary>
		public Vector2 center
		{
			get { return new Vector2(m_x + m_width / 2f, m_y + m_height / 2f); }
			set
			{
				m_x = value.x - m_width / 2f;
				m_y = value.y - m_height / 2f;
			}
		}

		/// <summary>
		/// True when the point lies inside; the min edges count as inside, the max edges do not.
		/// </summary>
		public bool Contains(Vector2 p_point)
		{
			return p_point.x >= xMin && p_point.x < xMax && p_point.y >= yMin && p_point.y < yMax;
		}

		/// <summary>
		/// As Contains(Vector2); z is ignored.
		/// </summary>
		public bool Contains(Vector3 p_point)
		{
			return Contains(new Vector2(p_point.x, p_point.y));
		}

		/// <summary>
		/// True when the two rectangles share some area.
		/// </summary>
		public bool Overlaps(Rect p_other)
		{
			return p_other.xMax > xMin && p_other.xMin < xMax && p_other.yMax > yMin && p_other.yMin < yMax;
		}

		public static bool operator ==(Rect p_a, Rect p_b)
		{
			return p_a.m_x == p_b.m_x && p_a.m_y == p_b.m_y && p_a.m_width == p_b.m_width && p_a.m_height == p_b.m_height;
		}

		public static bool operator !=(Rect p_a, Rect p_b) { return !(p_a == p_b); }

		public override bool Equals(object p_other)
		{
			return p_other is Rect && this == (Rect)p_other;
		}

		public override int GetHashCode() { return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1); }
	}
}
