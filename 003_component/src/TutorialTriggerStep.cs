/*
 * Completes when any collider enters the TriggerComponent on the step's own GameObject, or exits
 * it, depending on Mode. A missing trigger logs an error and completes the step at once.
 */
using UnityEngine;
    public class TutorialTriggerStep : TutorialStep
    {
        public enum ModeFlag
        {
            Enter,
            Exit
        }


        public ModeFlag Mode;
        public TriggerComponent Trigger;

        public override void OnExecute()
        {
            // A trigger set on another object is replaced by this object's own trigger, which may
            // be none.
            if(!Trigger || Trigger.gameObject != this.gameObject)
            {
                Trigger = GetComponent<TriggerComponent>();
            }
            if (!Trigger)
            {
                Debug.LogError("TutorialTriggerStep> Trigger is NULL");
                Complete();
                return;
            }
            switch (Mode)
            {
                case ModeFlag.Enter:
                    Trigger.OnEnter += OnEvent;
                    break;
                case ModeFlag.Exit:
                    Trigger.OnExit += OnEvent;
                    break;
            }
        }

        public override void OnComplete()
        {
            if (!Trigger)
            {
                return;
            }
            // The handler is removed according to the current Mode, so Mode must not change while
            // the step runs; otherwise the handler stays attached to the other event.
            switch (Mode)
            {
                case ModeFlag.Enter:
                    Trigger.OnEnter -= OnEvent;
                    break;
                case ModeFlag.Exit:
                    Trigger.OnExit -= OnEvent;
                    break;
            }
        }

        public void OnEvent(Collider p_collider)
        {
            Complete();
        }
    }
