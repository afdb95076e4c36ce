// Stand-in for the engine's Behaviour, written for this port: a component that can be enabled and
// disabled; scripts get OnEnable and OnDisable when that changes while their object is active.
namespace UnityEngine
{
	public partial class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Engine.OnEnabledChanged(this);
			}
		}
	}
}
