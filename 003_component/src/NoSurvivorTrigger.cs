/*
 * Drops destroyed enemies each frame and calls Activate on every frame in which at most MinCount
 * remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoSurvivorTrigger : DefaultTrigger 
{
	public List<CharacterActor> EnemyList;
	public int MinCount;

	// Update is called once per frame
	void Update () 
	{
		for(int index = 0; index < EnemyList.Count; index++)
		{
			if(EnemyList[index] == null)
			{
				EnemyList.RemoveAt(index--);
			}
		}
		
		if (EnemyList.Count <= MinCount)
		{
			Activate();
		}
	}
}
