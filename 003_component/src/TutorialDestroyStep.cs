/*
 * Destroys each object in List, empties the list so a later run destroys nothing, and completes at
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public class TutorialDestroyStep : TutorialStep
    {
        public List<UnityEngine.Object> List;

        public override void OnExecute()
        {
            for (int i = 0; i < List.Count; i++)
            {
                UnityEngine.Object.Destroy(List[i]);
            }
            List.Clear();
            Complete();
        }
    }
