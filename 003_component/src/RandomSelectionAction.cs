/*
 * Keeps one randomly chosen element of List and destroys every other element's Target, weighting
 * each element by its Chance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomSelectionAction : GameAction
{
    [Serializable]
    public class Element
    {
        public GameObject Target;
        public float Chance;
    }

    public List<Element> List;

    public override void OnAction()
    {
        if (List.Count <= 0)
        {
            return;
        }

        List<int> chancelist = new List<int>();
        for (int index = 0; index < List.Count; index++)
        {
            // Each element gets about Chance×100 entries in the pool. Chances of 0.25 and 0.75
            // give 25 and 75 entries, so the second element is kept three times in four.
            for (int i = 0; i < (List[index].Chance * 100); i++)
            {
                chancelist.Add(index);
            }
        }

        if (chancelist.Count <= 0)
        {
            return;
        }

        int indexChoice = UnityEngine.Random.Range(0, chancelist.Count);
        Element chosen = List[chancelist[indexChoice]];

        foreach (Element element in List)
        {
            if (element == chosen)
            {
                continue;
            }

            GameObject.Destroy(element.Target);
        }       
    }
}
