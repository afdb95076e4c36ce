/*
 * Asset holding a drop chance and a list of prefabs, each with a count.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootData : ScriptableObject
{
    [System.Serializable()]
    public class Drop 
    {
        public GameObject Asset;
        public int Count;
    }

    public float Chance;
    public List<Drop> DropList;
}
