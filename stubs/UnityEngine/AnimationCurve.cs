// Stand-in for the engine's AnimationCurve, written for this port: keys joined by Hermite
// segments, held flat before the first key and after the last.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A curve through keys sorted by time. Between two keys it follows the cubic Hermite segment
	/// set by their values and tangents (the first key's outTangent, the second's inTangent);
	/// outside the keys it keeps the nearest key's value.
	/// </summary>
	public partial class AnimationCurve
	{
		Keyframe[] m_keys;

		public AnimationCurve(params Keyframe[] p_keys)
		{
			keys = p_keys;
		}

		public AnimationCurve()
		{
			m_keys = new Keyframe[0];
		}

		/// <summary>
		/// A copy of the keys in time order; setting it copies and sorts the given keys.
		/// </summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_keys.Clone(); }
			set
			{
				m_keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				// Insertion sort: stable, and curves hold few keys.
				for (int i = 1; i < m_keys.Length; i++)
				{
					Keyframe l_key = m_keys[i];
					int j = i - 1;
					while (j >= 0 && m_keys[j].time > l_key.time)
					{
						m_keys[j + 1] = m_keys[j];
						j--;
					}
					m_keys[j + 1] = l_key;
				}
			}
		}

		public int length { get { return m_keys.Length; } }

		public Keyframe this[int p_index] { get { return m_keys[p_index]; } }

		/// <summary>
		/// Adds a key with flat tangents; returns its index, or -1 when a key already sits at that
		/// time.
		/// </summary>
		public int AddKey(float p_time, float p_value)
		{
			return AddKey(new Keyframe(p_time, p_value));
		}

		/// <summary>
		/// Adds the key in time order; returns its index, or -1 when a key already sits at that time.
		/// </summary>
		public int AddKey(Keyframe p_key)
		{
			int l_index = 0;
			while (l_index < m_keys.Length && m_keys[l_index].time < p_key.time) l_index++;
			if (l_index < m_keys.Length && m_keys[l_index].time == p_key.time) return -1;
			Keyframe[] l_keys = new Keyframe[m_keys.Length + 1];
			Array.Copy(m_keys, 0, l_keys, 0, l_index);
			l_keys[l_index] = p_key;
			Array.Copy(m_keys, l_index, l_keys, l_index + 1, m_keys.Length - l_index);
			m_keys = l_keys;
			return l_index;
		}

		/// <summary>
		/// The curve's value at p_time; 0 for a curve without keys. An infinite tangent makes the
		/// segment a step that holds the first key's value.
		/// </summary>
		public float Evaluate(float p_time)
		{
			int l_count = m_keys.Length;
			if (l_count == 0) return 0f;
			if (p_time <= m_keys[0].time) return m_keys[0].value;
			if (p_time >= m_keys[l_count - 1].time) return m_keys[l_count - 1].value;
			int l_index = 1;
			while (m_keys[l_index].time < p_time) l_index++;
			Keyframe l_a = m_keys[l_index - 1];
			Keyframe l_b = m_keys[l_index];
			if (float.IsInfinity(l_a.outTangent) || float.IsInfinity(l_b.inTangent)) return l_a.value;
			double l_span = l_b.time - l_a.time;
			if (l_span <= 0.0) return l_b.value;
			double l_s = (p_time - l_a.time) / l_span;
			double l_s2 = l_s * l_s;
			double l_s3 = l_s2 * l_s;
			double l_h00 = 2.0 * l_s3 - 3.0 * l_s2 + 1.0;
			double l_h10 = l_s3 - 2.0 * l_s2 + l_s;
			double l_h01 = -2.0 * l_s3 + 3.0 * l_s2;
			double l_h11 = l_s3 - l_s2;
			return (float)(l_h00 * l_a.value + l_h10 * l_span * l_a.outTangent + l_h01 * l_b.value + l_h11 * l_span * l_b.inTangent);
		}
	}
}
