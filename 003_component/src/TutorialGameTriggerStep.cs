/*
 * Resolves a GameTrigger on the step's own GameObject and replaces one set on another object. If
 * none is found it logs an error and completes; otherwise it returns without completing and stays
 * the current step.
 */
using UnityEngine;

    public class TutorialGameTriggerStep : TutorialStep
    {
        public enum ModeFlag
        {
            Enter,
            Exit
        }

        public ModeFlag Mode;
        public GameTrigger Trigger;

        public override void OnExecute()
        {
            if (!Trigger || Trigger.gameObject != this.gameObject)
            {
                Trigger = GetComponent<GameTrigger>();
            }
            if (!Trigger)
            {
                Debug.LogError("TutorialGameTriggerStep> Trigger is NULL");
                Complete();
                return;
            }
        }

        public override void OnComplete()
        {
        }
    }
