// Stand-in for the engine's Bounds, written for this port: an axis-aligned box in world space.
namespace UnityEngine
{
	/// <summary>
	/// An axis-aligned box kept as its center and extents (half its size).
	/// </summary>
	public partial struct Bounds
	{
		Vector3 m_center;
		Vector3 m_extents;

		public Bounds(Vector3 p_center, Vector3 p_size)
		{
			m_center = p_center;
			m_extents = p_size * 0.5f;
		}

		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public Vector3 size { get { return m_extents * 2f; } set { m_extents = value * 0.5f; } }
		public Vector3 extents { get { return m_extents; } set { m_extents = value; } }

		/// <summary>
		/// The lowest corner; setting it keeps max.
		/// </summary>
		public Vector3 min { get { return m_center - m_extents; } set { SetMinMax(value, max); } }

		/// <summary>
		/// The highest corner; setting it keeps min.
		/// </summary>
		public Vector3 max { get { return m_center + m_extents; } set { SetMinMax(min, value); } }

		void SetMinMax(Vector3 p_min, Vector3 p_max)
		{
			m_extents = (p_max - p_min) * 0.5f;
			m_center = p_min + m_extents;
		}

		/// <summary>
		/// True when the point is inside or on the surface.
		/// </summary>
		public bool Contains(Vector3 p_point)
		{
			Vector3 l_min = min;
			Vector3 l_max = max;
			return p_point.x >= l_min.x && p_point.x <= l_max.x
				&& p_point.y >= l_min.y && p_point.y <= l_max.y
				&& p_point.z >= l_min.z && p_point.z <= l_max.z;
		}

		/// <summary>
		/// True when the two boxes overlap or touch.
		/// </summary>
		public bool Intersects(Bounds p_other)
		{
			Vector3 l_min = min;
			Vector3 l_max = max;
			Vector3 l_otherMin = p_other.min;
			Vector3 l_otherMax = p_other.max;
			return l_min.x <= l_otherMax.x && l_max.x >= l_otherMin.x
				&& l_min.y <= l_otherMax.y && l_max.y >= l_otherMin.y
				&& l_min.z <= l_otherMax.z && l_max.z >= l_otherMin.z;
		}

		/// <summary>
		/// Grows the box to take in the point.
		/// </summary>
		public void Encapsulate(Vector3 p_point)
		{
			SetMinMax(Vector3.Min(min, p_point), Vector3.Max(max, p_point));
		}

		/// <summary>
		/// Grows the box to take in the other box.
		/// </summary>
		public void Encapsulate(Bounds p_bounds)
		{
			SetMinMax(Vector3.Min(min, p_bounds.min), Vector3.Max(max, p_bounds.max));
		}

		/// <summary>
		/// Grows the size by p_amount on every axis (half on each side).
		/// </summary>
		public void Expand(float p_amount)
		{
			p_amount *= 0.5f;
			m_extents += new Vector3(p_amount, p_amount, p_amount);
		}

		/// <summary>
		/// Grows the size by p_amount per axis (half on each side).
		/// </summary>
		public void Expand(Vector3 p_amount)
		{
			m_extents += p_amount * 0.5f;
		}

		/// <summary>
		/// The point of the box nearest to p_point (p_point itself when inside).
		/// </summary>
		public Vector3 ClosestPoint(Vector3 p_point)
		{
			Vector3 l_min = min;
			Vector3 l_max = max;
			return new Vector3(
				Mathf.Clamp(p_point.x, l_min.x, l_max.x),
				Mathf.Clamp(p_point.y, l_min.y, l_max.y),
				Mathf.Clamp(p_point.z, l_min.z, l_max.z));
		}

		/// <summary>
		/// The squared distance from p_point to the box, 0 inside.
		/// </summary>
		public float SqrDistance(Vector3 p_point)
		{
			return (ClosestPoint(p_point) - p_point).sqrMagnitude;
		}
	}
}
