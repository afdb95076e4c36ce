// Stand-in for the engine's Ray, written for this port: a half line from an origin.
namespace UnityEngine
{
	/// <summary>
	/// A ray from origin along direction; the direction is always kept at length 1.
	/// </summary>
	public partial struct Ray
	{
		Vector3 m_origin;
		Vector3 m_direction;

		public Ray(Vector3 p_origin, Vector3 p_direction)
		{
			m_origin = p_origin;
			m_direction = p_direction.normalized;
		}

		public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }

		/// <summary>
		/// The point p_distance units along the ray.
		/// </summary>
		public Vector3 GetPoint(float p_distance)
		{
			return m_origin + m_direction * p_distance;
		}
	}
}
