/*
 * Base for tutorial steps: Execute calls the OnExecute hook, and Complete reports back to Module,
 * which must be set first, as TutorialModule.Run does.
 */
using UnityEngine;

    public class TutorialStep : MonoBehaviour
    {
        public TutorialModule Module;

        public void Execute()
        {
            OnExecute();
        }

        public void Complete()
        {
            Module.OnStepComplete(this);
        }

        public virtual void OnExecute()
        {
        }

        public virtual void OnComplete()
        {
        }
    }
