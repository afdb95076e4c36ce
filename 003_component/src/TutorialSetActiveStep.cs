/*
 * Sets every object in List active or inactive according to Active, then completes at once.
 */
using System.Collections.Generic;
using UnityEngine;

    public class TutorialSetActiveStep : TutorialStep
    {
        public List<GameObject> List;
        public bool Active;

        public override void OnExecute()
        {
            for (int i = 0; i < List.Count; i++)
            {
                List[i].SetActive(Active);
            }
            Complete();
        }
    }
