// Stand-in for the engine's WWW, written for this port: a file:// address is read from disk; any
// other address fails with an error, since there is no network here. The request is done at once.
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed partial class WWW : YieldInstruction, IDisposable
	{
		readonly string m_url;
		byte[] m_bytes = new byte[0];

		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }

		public WWW(string p_url)
		{
			m_url = p_url;
			if (!p_url.StartsWith("file://"))
			{
				error = "Couldn't resolve host '" + p_url + "'";
				return;
			}
			try
			{
				m_bytes = File.ReadAllBytes(new Uri(p_url).LocalPath);
			}
			catch (Exception __exception)
			{
				error = __exception.Message;
			}
		}

		public WWW(string p_url, byte[] p_postData, Hashtable p_headers) : this(p_url)
		{
		}

		/// <summary>
		/// A clip of the WAV data read, with its length from the WAV header.
		/// </summary>
		public AudioClip GetAudioClip(bool p_threeD, bool p_stream, AudioType p_type)
		{
			AudioClip __clip = new AudioClip();
			__clip.name = Path.GetFileNameWithoutExtension(m_url);
			if (m_bytes.Length >= 44)
			{
				int __bytesPerSecond = BitConverter.ToInt32(m_bytes, 28);
				if (__bytesPerSecond > 0) __clip.length = (m_bytes.Length - 44) / (float)__bytesPerSecond;
			}
			return __clip;
		}

		public void Dispose()
		{
		}
	}
}
