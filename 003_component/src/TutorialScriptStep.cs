/*
 * Invokes each entry of InvokeList in order, then completes at once; an empty list completes
 * straight away.
 */
using System.Collections.Generic;
using UnityEngine;

    public class TutorialScriptStep : TutorialStep
    {
        public List<jaldatec.system.InvokeData> InvokeList;

        public override void OnExecute()
        {
            for (int i = 0; i < InvokeList.Count; i++)
            {
                InvokeList[i].Invoke();
            }
            Complete();
        }
    }
