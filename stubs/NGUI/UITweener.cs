// Stand-in for NGUI's UITweener, written for this port: the base of the tweens. While enabled, a
// tween runs over frames from its start value (factor 0) to its end value (factor 1), after its
// delay and in its duration: once, in a loop, or back and forth. It counts real time, not scaled
// time, so that menus still move while the game is slowed or paused. Play runs it forward or back
// from where it is (the delay counts again); a tween that runs once switches itself off at its end
// and sends callWhenFinished, if set, to the event receiver. As in the copy of NGUI that the game
// shipped with, Play() with no argument plays forward.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float m_factor;
	bool m_forward = true;
	bool m_started;
	float m_startTime;
	float m_lastTime;

	public void Play()
	{
		Play(true);
	}

	public void Play(bool p_forward)
	{
		m_forward = p_forward;
		m_started = false;
		enabled = true;
	}

	/// <summary>
	/// Goes back to the start of the current direction; the delay counts again.
	/// </summary>
	public void Reset()
	{
		m_factor = m_forward ? 0f : 1f;
		m_started = false;
	}

	void Update()
	{
		float __now = Time.realtimeSinceStartup;
		if (!m_started)
		{
			m_started = true;
			m_startTime = __now + delay;
			m_lastTime = __now;
		}
		if (__now < m_startTime) return;
		float __step = duration > 0f ? (__now - Mathf.Max(m_lastTime, m_startTime)) / duration : 1f;
		m_lastTime = __now;
		m_factor += m_forward ? __step : -__step;
		bool __finished = false;
		if (style == Style.Loop)
		{
			if (m_factor > 1f || m_factor < 0f) m_factor -= Mathf.Floor(m_factor);
		}
		else if (style == Style.PingPong)
		{
			if (m_factor > 1f)
			{
				m_factor = 2f - m_factor;
				m_forward = false;
			}
			else if (m_factor < 0f)
			{
				m_factor = -m_factor;
				m_forward = true;
			}
			m_factor = Mathf.Clamp01(m_factor);
		}
		else
		{
			m_factor = Mathf.Clamp01(m_factor);
			__finished = m_forward ? m_factor >= 1f : m_factor <= 0f;
		}
		OnUpdate(m_factor);
		if (!__finished) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Puts the tweened value at the given point between its start (0) and end (1).
	/// </summary>
	protected abstract void OnUpdate(float p_factor);
}
