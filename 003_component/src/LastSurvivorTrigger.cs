/*
 * Watches EnemyList for Target, dropping destroyed entries each frame. When the list has shrunk to
 * one entry, that state is recorded. A later count of zero with that state set calls Activate.
 */
using UnityEngine;
using System.Collections.Generic;

public class LastSurvivorTrigger : DefaultTrigger 
{
	public List<CharacterActor> EnemyList;
	public CharacterActor Target;

	bool m_isLastSurivor;
	
	// Use this for initialization
	void Start () 
	{
		m_isLastSurivor = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool isTeamMate = false;
		
		for(int index = 0; index < EnemyList.Count; index++)
		{
			if (EnemyList[index] == Target)
			{
				isTeamMate = true;
			}
			
			if(EnemyList[index] == null)
			{
				// index-- steps back so that the element shifted into this slot is not skipped.
				EnemyList.RemoveAt(index--);
			}
		}

		if (!isTeamMate)
		{
			Clear();
			return;
		}
		
		if (EnemyList.Count == 1)
		{
			m_isLastSurivor = true;
		}
		else if (EnemyList.Count <= 0 && m_isLastSurivor)
		{
			Activate();
		}
	}
}
