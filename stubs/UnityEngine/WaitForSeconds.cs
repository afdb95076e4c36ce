// Stand-in for the engine's WaitForSeconds, written for this port: waits in game time (scaled).
namespace UnityEngine
{
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		readonly float m_seconds;
		float m_until = -1f;

		public WaitForSeconds(float p_seconds)
		{
			m_seconds = p_seconds;
		}

		internal override bool KeepWaiting()
		{
			if (m_until < 0f) m_until = Time.time + m_seconds;
			return Time.time < m_until;
		}
	}
}
