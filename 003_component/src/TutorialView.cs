/*
 * Starts the tutorial from StartModule. With AutoStart it first waits one frame, so every object's
 * Start has run before the first module runs.
 */
using UnityEngine;
using System.Collections;

    public class TutorialView : OmniverseEntity
    {
        public bool AutoStart;
        public TutorialModule StartModule;

        private IEnumerator Start()
        {

            yield return null;
            if (AutoStart)
            {
                Run();
            }
        }

        public void Run()
        {
            if (StartModule)
            {
                StartModule.Run();
            }
        }
    }
