/*
 * Starts Clip on Animation and completes at once without waiting for the clip to finish. A missing
 * Animation, a missing Clip, or a clip the component lacks each logs a warning and completes, so
 * this step never holds the tutorial up.
 */
using UnityEngine;

    public class TutorialPlayAnimationStep : TutorialStep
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
            Animation.Play(Clip.name);
            Complete();
        }
    }
