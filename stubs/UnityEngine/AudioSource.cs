// Stand-in for the engine's AudioSource, written for this port: it keeps what it plays and for how
// long; nothing is heard. A clip that does not loop stops playing after its length.
namespace UnityEngine
{
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[System.NonSerialized]
		bool m_playing;
		[System.NonSerialized]
		float m_startTime;

		public bool isPlaying
		{
			get { return m_playing && clip != null && (loop || Time.time - m_startTime < clip.length); }
		}

		public void Play()
		{
			m_playing = true;
			m_startTime = Time.time;
		}

		public void Stop()
		{
			m_playing = false;
		}

		public void Pause()
		{
			m_playing = false;
		}

		public void PlayOneShot(AudioClip p_clip, float p_volumeScale = 1f)
		{
			oneShots.Add(p_clip);
		}

		#region Stand-in control
		/// <summary>
		/// The clips played once through this source, in order.
		/// </summary>
		[System.NonSerialized]
		public readonly System.Collections.Generic.List<AudioClip> oneShots = new System.Collections.Generic.List<AudioClip>();
		#endregion
	}
}
