// Stand-in for the engine's Keyframe, written for this port: one key of an AnimationCurve.
namespace UnityEngine
{
	/// <summary>
	/// A value at a time, with the slopes of the curve arriving at (inTangent) and leaving
	/// (outTangent) the key.
	/// </summary>
	public partial struct Keyframe
	{
		float m_time;
		float m_value;
		float m_inTangent;
		float m_outTangent;

		/// <summary>
		/// A key with flat tangents.
		/// </summary>
		public Keyframe(float p_time, float p_value)
		{
			m_time = p_time;
			m_value = p_value;
			m_inTangent = 0f;
			m_outTangent = 0f;
		}

		public Keyframe(float p_time, float p_value, float p_inTangent, float p_outTangent)
		{
			m_time = p_time;
			m_value = p_value;
			m_inTangent = p_inTangent;
			m_outTangent = p_outTangent;
		}

		public float time { get { return m_time; } set { m_time = value; } }
		public float value { get { return m_value; } set { m_value = value; } }
		public float inTangent { get { return m_inTangent; } set { m_inTangent = value; } }
		public float outTangent { get { return m_outTangent; } set { m_outTangent = value; } }
	}
}
