/*
 * Registers with Activity and completes once every listed object is destroyed, or with Any once
 * one of them is; OnComplete unregisters it. An empty list never completes, because the first
 * check in OnUpdate returns early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jaldatec.system;

    public class TutorialWaitDestroyStep : TutorialStep, IUpdateable
    {
        public enum ModeFlag
        {
            Any,
            All
        }
        public ModeFlag Mode = ModeFlag.All;
        public List<UnityEngine.Object> List;

        public override void OnExecute()
        {
            jaldatec.system.Activity.Add(this);
        }

        public override void OnComplete()
        {
            jaldatec.system.Activity.Remove(this);
        }

        public void OnUpdate()
        {
            if (List.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < List.Count; i++)
            {
                if (!List[i])
                {
                    // Destroyed entries test false. Stepping i back keeps it on the element that
                    // shifted down, and with Any, clearing the list ends the loop.
                    List.RemoveAt(i--);
                    if (Mode == ModeFlag.Any)
                    {
                        List.Clear();
                    }
                }
            }
            if (List.Count <= 0)
            {
                Complete();
            }
        }
    }
