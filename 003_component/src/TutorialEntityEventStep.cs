/*
 * Waits for Target to raise any event in EventList. OnExecute adds OnEvent as a listener for each
 * event, OnEvent completes the step on a listed type, and OnComplete removes the listeners. A
 * missing Target logs an error and completes the step immediately, so the tutorial moves on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public class TutorialEntityEventStep : TutorialStep
    {
        public List<OmniverseUIEvent> EventList;
        public OmniverseEntity Target;

        public override void OnExecute()
        {
            if (!Target)
            {
                Debug.LogError("TutorialEntityEventStep> Target is NULL");
                Complete();
                return;
            }
            for (int i = 0; i < EventList.Count; i++)
            {
                Target.AddListener(EventList[i], OnEvent);
            }
        }

        public override void OnComplete()
        {
            if (!Target)
            {
                return;
            }
            for (int i = 0; i < EventList.Count; i++)
            {
                Target.RemoveListener(EventList[i], OnEvent);
            }
        }

        public void OnEvent(jaldatec.events.BaseEvent p_event)
        {
            // The event's type is cast back to OmniverseUIEvent before it is checked against the
            // list.
            OmniverseUIEvent events = (OmniverseUIEvent)p_event.type;
            if (EventList.Contains(events))
            {
                Complete();
            }
        }
    }
