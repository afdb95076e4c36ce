// Stand-in for the engine's ParticleSystem, written for this port: it keeps whether it plays and
// for how long (duration, settable by the host or a test); nothing is emitted or drawn.
namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		[System.NonSerialized]
		bool m_playing;

		public bool isPlaying { get { return m_playing; } }

		public void Play()
		{
			m_playing = true;
		}

		public void Stop()
		{
			m_playing = false;
		}

		public void Clear()
		{
		}

		/// <summary>
		/// Sends out p_count particles at once; there is nothing to draw them.
		/// </summary>
		public void Emit(int p_count)
		{
		}
	}
}
