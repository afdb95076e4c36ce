/*
 * Runs its steps one at a time. Run links every step to this module and executes the first; each
 * completion moves Current into CompleteList, calls its OnComplete and executes the next step.
 * When List empties, the completion actions run and Next starts. A step may complete inside its
 * own Execute, so OnStepComplete can re-enter itself, and Current is cleared before the next step
 * is picked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public class TutorialModule : OmniverseEntity
    {
        public TutorialStep Current;
        public List<TutorialStep> List;
        public List<TutorialStep> CompleteList;

        public List<GameAction> OnCompleteActionList;

        public TutorialModule Next;

        public void Run()
        {
            // An empty list returns here without running the completion actions or Next.
            if (List.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < List.Count; i++)
            {
                List[i].Module = this;
            }
            Current = List[0];
            Current.Execute();
        }

        /// <summary>
        /// Completion always applies to Current, whichever step reports it.
        /// </summary>
        public void OnStepComplete(TutorialStep p_step)
        {
            if (Current)
            {
                List.Remove(Current);
                CompleteList.Add(Current);
                Current.OnComplete();
                Current = null;
            }
            if (List.Count <= 0)
            {
                for (int i = 0; i < OnCompleteActionList.Count; i++)
                {
                    OnCompleteActionList[i].Run();
                }
                if (Next)
                {
                    Next.Run();
                }
                return;
            }
            Current = List[0];
            Current.Execute();
        }

        public void CompleteCurrentStep()
        {
            OnStepComplete(Current);
        }
    }
