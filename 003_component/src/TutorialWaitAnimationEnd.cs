/*
 * Waits for Clip to stop playing on Animation without starting it, so a clip that is not already
 * playing completes on the first OnUpdate. After the same checks as the play step it registers
 * with Activity, and OnComplete removes it.
 */
using System.Collections.Generic;
using UnityEngine;
using jaldatec.system;

    public class TutorialWaitAnimationEnd : TutorialStep, IUpdateable
    {
        public Animation Animation;
        public AnimationClip Clip;

        public override void OnExecute()
        {
            if (!Animation)
            {
                Debug.LogWarning(name + "> Animation is NULL");
                Complete();
                return;
            }
            if (!Clip)
            {
                Debug.LogWarning(name + "> Clip is NULL");
                Complete();
                return;
            }
            if (Animation[Clip.name] == null)
            {
                Debug.LogWarning(name + "> Animation does not have clip [" + Clip.name + "]");
                Complete();
                return;
            }
            jaldatec.system.Activity.Add(this);
        }

        public override void OnComplete()
        {
            jaldatec.system.Activity.Remove(this);
        }

        public void OnUpdate()
        {
            if (!Animation)
            {
                return;
            }
            if (!Animation.IsPlaying(Clip.name))
            {
                // The reference is dropped first, so any later OnUpdate returns early and Complete
                // cannot run twice.
                Animation = null;
                Complete();
            }
        }
    }
