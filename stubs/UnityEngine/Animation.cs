// Stand-in for the engine's legacy Animation, written for this port: named states over clips whose
// time the frame loop advances at their speed; a clip's events are sent as its time passes them. A
// clip that does not loop stops at its end (it stays at its end with ClampForever); nothing is posed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		List<AnimationState> m_states = new List<AnimationState>();
		[System.NonSerialized]
		bool m_autoPlayed;

		public AnimationState this[string p_name]
		{
			get
			{
				foreach (AnimationState __state in m_states) if (__state.name == p_name) return __state;
				if (clip != null && clip.name == p_name) return AddState(clip, p_name);
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState __state in m_states) if (__state.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string p_name)
		{
			AnimationState __state = this[p_name];
			return __state != null && __state.enabled;
		}

		public void AddClip(AnimationClip p_clip, string p_name)
		{
			AnimationState __state = this[p_name];
			if (__state != null) m_states.Remove(__state);
			AddState(p_clip, p_name);
		}

		public void RemoveClip(string p_name)
		{
			m_states.RemoveAll(__state => __state.name == p_name);
		}

		public void RemoveClip(AnimationClip p_clip)
		{
			m_states.RemoveAll(__state => __state.clip == p_clip);
		}

		public AnimationClip GetClip(string p_name)
		{
			AnimationState __state = this[p_name];
			return __state != null ? __state.clip : null;
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		/// <summary>
		/// Plays the state, stopping the others of its layer (or all); a state already playing goes
		/// on from where it is.
		/// </summary>
		public bool Play(string p_name, PlayMode p_mode = PlayMode.StopSameLayer)
		{
			AnimationState __state = this[p_name];
			if (__state == null) return false;
			foreach (AnimationState __other in m_states)
			{
				if (__other != __state && (p_mode == PlayMode.StopAll || __other.layer == __state.layer)) Stop(__other);
			}
			__state.enabled = true;
			return true;
		}

		public void CrossFade(string p_name, float p_fadeLength = 0.3f, PlayMode p_mode = PlayMode.StopSameLayer)
		{
			Play(p_name, p_mode);
		}

		public void Stop()
		{
			foreach (AnimationState __state in m_states) Stop(__state);
		}

		public void Stop(string p_name)
		{
			AnimationState __state = this[p_name];
			if (__state != null) Stop(__state);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_states).GetEnumerator();
		}

		static void Stop(AnimationState p_state)
		{
			p_state.enabled = false;
			p_state.time = 0f;
		}

		AnimationState AddState(AnimationClip p_clip, string p_name)
		{
			AnimationState __state = new AnimationState { name = p_name, clip = p_clip, wrapMode = p_clip.wrapMode != WrapMode.Default ? p_clip.wrapMode : wrapMode };
			m_states.Add(__state);
			return __state;
		}

		/// <summary>
		/// True when the time lies in the step from p_from to p_to (its end counts at a clip's end).
		/// </summary>
		static bool Passes(float p_time, float p_from, float p_to, bool p_withEnd)
		{
			return p_time >= p_from && (p_time < p_to || p_withEnd && p_time <= p_to);
		}

		/// <summary>
		/// Advances the playing states by the frame's time.
		/// </summary>
		internal void Step(float p_deltaTime)
		{
			if (!m_autoPlayed)
			{
				m_autoPlayed = true;
				if (playAutomatically) Play();
			}
			foreach (AnimationState __state in m_states.ToArray())
			{
				if (!__state.enabled) continue;
				float __from = __state.time;
				__state.time += p_deltaTime * __state.speed;
				bool __loops = __state.wrapMode == WrapMode.Loop || __state.wrapMode == WrapMode.PingPong;
				foreach (AnimationEvent __event in __state.clip.m_events)
				{
					if (Passes(__event.time, __from, __state.time, !__loops && __state.time >= __state.length) || __loops && Passes(__event.time + __state.length, __from, __state.time, false)) Engine.SendAnimationEvent(gameObject, __event);
				}
				if (__state.time < __state.length && __state.time >= 0f) continue;
				if (__loops) __state.time = __state.length > 0f ? Mathf.Repeat(__state.time, __state.length) : 0f;
				else if (__state.wrapMode == WrapMode.ClampForever) __state.time = Mathf.Clamp(__state.time, 0f, __state.length);
				else Stop(__state);
			}
		}
	}
}
