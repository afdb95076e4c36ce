/*
 * Completes when the achievement controller raises a game event whose type is in List, or when an
 * optional timeout runs out. Without that controller it logs an error and completes at once;
 * otherwise OnComplete removes both the event handler and the Activity registration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jaldatec.system;

    public class TutorialWaitGameEventStep : TutorialStep, IUpdateable
    {
        public List<GameEventType> List;
        public bool HasTimeOut;
        public float TimeOut;

        public override void OnExecute()
        {
            if (!Module.application.Controller.Achievement)
            {
                Debug.LogError(name + "> There is no Achievement controller.");               
                Complete();
                return;
            }
            // Any positive TimeOut turns the timer on; for example, 2 is counted down by frame
            // time and completes the step after about 2 seconds.
            HasTimeOut = TimeOut>0;
            Module.application.Controller.Achievement.OnGameEvent += OnEvent;
            
            jaldatec.system.Activity.Add(this);
        }

        public override void OnComplete()
        {
            jaldatec.system.Activity.Remove(this);
            if (Module.application.Controller.Achievement)
            {
                Module.application.Controller.Achievement.OnGameEvent -= OnEvent;
            }
        }

        void OnEvent(GameEvent p_event)
        {
            Debug.LogWarning("TutorialGameEventStep> " + p_event.Type);
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i] == p_event.Type)
                {
                    List.Clear();
                    Complete();
                    break;
                }
            }
        }

        public void OnUpdate()
        {
            // Once the count reaches zero, this guard stops further ticks and a second completion.
            if (TimeOut <= 0)
            {
                return;
            }
            if (HasTimeOut)
            {
                TimeOut -= Time.deltaTime;
                if (TimeOut <= 0)
                {
                    Complete();
                }
            }
        }
    }
