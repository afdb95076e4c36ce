/*
 * Creates Count child objects in Start. Each gets either a MonoUpdateDummy, updated by Unity per
 * component, or an UpdateDummy that this component's single Update loop drives through OnUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpdateBench : MonoBehaviour {
    
    public List<UpdateDummy> list;
    public bool IsMono;
    public int Count;
	// Use this for initialization
	void Start () {
        for (int i = 0; i < Count; i++)
        {
            GameObject go = new GameObject();
            // Names use hex indices; for example, 26 gives Item1a.
            go.name = "Item" + i.ToString("x");
            
            if (IsMono)
            {
                go.AddComponent<MonoUpdateDummy>();
            }
            else
            {
                list.Add(go.AddComponent<UpdateDummy>());
            }
            go.transform.parent = transform;
       }
	}
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].OnUpdate();
        }
	}
}
