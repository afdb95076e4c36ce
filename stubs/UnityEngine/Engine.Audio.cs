// The engine stand-in's audio pass, written for this port: nothing is heard, but a host or a test
// can ask for a buffer of the mix, which the scripts' OnAudioFilterRead fill as the engine's audio
// thread has them do.
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		#region Host
		/// <summary>
		/// Fills p_data (interleaved samples of p_channels channels, silent at first) through the
		/// OnAudioFilterRead of every running script whose object has an AudioSource or an
		/// AudioListener, in the order the scripts were added.
		/// </summary>
		public static void FilterAudio(float[] p_data, int p_channels)
		{
			System.Array.Clear(p_data, 0, p_data.Length);
			foreach (MonoBehaviour __behaviour in s_behaviours.ToArray())
			{
				if (!__behaviour.m_started || !__behaviour.m_enableSent || __behaviour.m_destroyed || __behaviour.gameObject.isPrefab) continue;
				if (__behaviour.GetComponent<AudioSource>() == null && __behaviour.GetComponent<AudioListener>() == null) continue;
				MethodInfo __filter = __behaviour.GetType().GetMethod("OnAudioFilterRead", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(float[]), typeof(int) }, null);
				if (__filter != null) __filter.Invoke(__behaviour, new object[] { p_data, p_channels });
			}
		}
		#endregion
	}
}
