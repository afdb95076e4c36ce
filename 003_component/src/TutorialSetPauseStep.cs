/*
 * Pauses or resumes the game through its controller according to Pause, then completes.
 */
using UnityEngine;

    public class TutorialSetPauseStep : TutorialStep
    {
        public bool Pause;

        public override void OnExecute()
        {
            Module.application.Controller.Game.Pause(Pause);
            Complete();
        }
    }
