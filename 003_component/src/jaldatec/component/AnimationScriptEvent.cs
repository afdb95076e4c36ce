using UnityEngine;
using System.Collections.Generic;

namespace jaldatec.component
{
    /// <summary>
    /// Fires its handlers on their cues as the clips of its Animation play: each frame, every handler
    /// whose clip plays is run over the span of clip time that the frame's animation step covers, and
    /// calls its Event when that span holds its Cue. Disabled, it fires nothing. Id names the set the
    /// handlers belong to, which the owner switches on and off.
    /// </summary>
    public class AnimationScriptEvent : MonoBehaviour
    {
        public string Id;
        public bool DebugMode;
        public List<AnimationScriptEventHandler> Events = new List<AnimationScriptEventHandler>();

        private Animation m_animation;
        /// <summary>
        /// The handlers whose clip played at the last frame.
        /// </summary>
        private List<AnimationScriptEventHandler> m_playing = new List<AnimationScriptEventHandler>();
        /// <summary>
        /// The handlers fired ahead of their clip, with the clip's time then: they wait for the clip
        /// to start again.
        /// </summary>
        private Dictionary<AnimationScriptEventHandler, float> m_flushed = new Dictionary<AnimationScriptEventHandler, float>();

        /// <summary>
        /// Fires at once the events of the clip that its time has not reached yet, as when a clip is
        /// cut short.
        /// </summary>
        public void CallAllPendingEventsForAnimation(string p_clip)
        {
            foreach (AnimationScriptEventHandler handler in Events)
            {
                if (handler.Clip != p_clip || !m_playing.Contains(handler)) continue;

                AnimationState state = m_animation[p_clip];
                handler.Update(state.length);
                m_playing.Remove(handler);
                m_flushed[handler] = state.time;
            }
        }

        void Awake()
        {
            m_animation = GetComponentInChildren<Animation>();
        }

        void OnDisable()
        {
            m_playing.Clear();
            m_flushed.Clear();
        }

        /// <summary>
        /// Runs after the scripts have started their clips and before the engine steps them. A clip
        /// that loops wraps within the step; one that does not stops at its end.
        /// </summary>
        void LateUpdate()
        {
            if (m_animation == null) return;

            foreach (AnimationScriptEventHandler handler in Events)
            {
                AnimationState state = m_animation[handler.Clip];
                if (state == null || !state.enabled)
                {
                    m_playing.Remove(handler);
                    m_flushed.Remove(handler);
                    continue;
                }

                float flushedAt;
                if (m_flushed.TryGetValue(handler, out flushedAt))
                {
                    if (state.time >= flushedAt)
                    {
                        m_flushed[handler] = state.time;
                        continue;
                    }
                    m_flushed.Remove(handler);
                }

                if (!m_playing.Contains(handler))
                {
                    handler.Refresh(state.clip, this);
                    handler.ResetToTime(state.time);
                    m_playing.Add(handler);
                }

                float time = state.time + Time.deltaTime * state.speed;
                bool loops = state.wrapMode == WrapMode.Loop || state.wrapMode == WrapMode.PingPong;
                if (time >= state.length && loops && state.length > 0f)
                {
                    handler.Update(state.length);
                    handler.ResetToTime(0f);
                    time = Mathf.Repeat(time, state.length);
                }
                handler.Update(Mathf.Min(time, state.length));
            }
        }
    }
}
