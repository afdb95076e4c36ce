/*
 * Clones each template under its Location, or under this step when Location is unset, then
 * completes at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public class TutorialInstantiateStep : TutorialStep
    {
        [Serializable]
        public class InstantiateData
        {
            public GameObject Template;
            public Transform Location;
        }

        public List<InstantiateData> List;

        public override void OnExecute()
        {
            for (int i = 0; i < List.Count; i++)
            {
                InstantiateData data = List[i];
                GameObject copy = GameObject.Instantiate(data.Template) as GameObject;
                // Parenting first and then zeroing the local pose puts the copy exactly on the
                // parent's origin, with the parent's orientation.
                copy.transform.parent = (data.Location)?data.Location:transform;
                copy.transform.localRotation = Quaternion.identity;
                copy.transform.localPosition = Vector3.zero;
            }
            Complete();
        }
    }
