/*
 * A cue on an animation clip that invokes an InvokeData when playback passes it. Refresh turns Cue
 * into a clamped time in seconds, Update receives the playback time, and ResetToTime moves the
 * last time it has seen. Until Refresh runs, the cue stays -1 and can never fire.
 */
using UnityEngine;
using System;

namespace jaldatec.component
{
    [Serializable]
    public class AnimationScriptEventHandler
    {
        public string Clip;
        public float Cue;
        public bool IsFrame;
        public jaldatec.system.InvokeData Event;
        public int index;
        public AnimationScriptEventHandler Next;

        private MonoBehaviour cachedScript;
        private float m_lastTime;
        private float m_internalCue = -1;
        private bool m_hasInvoke;

        public AnimationScriptEventHandler()
        {
            Cue = m_lastTime = 0;
            m_hasInvoke = false;
            IsFrame = false;
        }

        public float TimeCue { get { return m_internalCue; } }

        public void Invoke()
        {
            if(cachedScript == null)
            {
                // The component is cached once it is found. If none is found, the event still
                // fires; it is skipped only while a found component is disabled. Exceptions thrown
                // by the call are dropped.
                cachedScript = Event.Target.GetComponent(Event.Script) as MonoBehaviour;
            }
            try
            {
                if (cachedScript)
                {
                    if (cachedScript.enabled)
                    {
                        Event.Invoke();
                    }
                }
                else
                {
                    Event.Invoke();
                }
            }
            catch (Exception)
            {
            }

        }

        public void Refresh(AnimationClip clip,AnimationScriptEvent owner)
        {
            m_internalCue = Cue;
            if (IsFrame)
            {
                m_internalCue /= clip.frameRate;
                if (owner.DebugMode)
                {
                    Debug.Log("CONVERT object:" + owner.name + " clip:" + clip.name + " cue:" + m_internalCue);
                }
            }
            float offset = 0.05f;
            // Keeps the cue 0.05 s inside both ends of the clip. For example, 12 frames at 30 fps
            // is 0.4 s, which stays within [0.05, 0.95] on a 1 s clip, while a 0.08 s clip has
            // both bounds set to 0.04.
            float delta = clip.length - offset;
            if (offset > delta)
            {
                offset = delta = clip.length / 2f;
            }

            m_internalCue = Mathf.Clamp(m_internalCue, offset, delta);
        }

        public void ResetToTime(float p_time)
        {
            m_lastTime = p_time;
        }

        public void Update(float p_time)
        {
            // Fires when the cue lies between the previous and the current time; for example,
            // moving from 0.3 to 0.45 fires a 0.4 cue. The flag stays set only when time stops
            // exactly on the cue, so the next call, which starts from that same time, does not
            // fire again.
            if (!m_hasInvoke && m_internalCue >= m_lastTime && m_internalCue <= p_time)
            {

                Invoke();
                m_hasInvoke = true;
            }
            m_lastTime = p_time;
            if(m_lastTime > m_internalCue)
            {
                m_hasInvoke = false;
            }
            
        }
    }
}
