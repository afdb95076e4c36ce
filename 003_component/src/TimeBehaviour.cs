/*
 * Waits a random time, then hands over to a list of behaviours. OnInitialize picks Time between
 * MinTime and MaxTime, for example 3.4 from 2 and 5. Once that much time has passed, OnProcess
 * adds every listed behaviour to the agent and removes itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimeBehaviour : AgentBehaviour 
{ 
    //-----------------------------------------------------------------
	public float MinTime;
	public float MaxTime;
	
	private float m_elapsed;
	public float Time;
	public List<AgentBehaviour> BehaviourList;

	//-----------------------------------------------------------------
	public override void OnInitialize()
	{
		m_elapsed = 0f;
		Time = UnityEngine.Random.Range(MinTime,MaxTime);
	}
	
	//-----------------------------------------------------------------
	public override void OnProcess()
	{
		// The field named Time hides UnityEngine.Time here, hence the full name.
		m_elapsed += UnityEngine.Time.deltaTime;
		if (m_elapsed >= Time)
		{
			for(int i =0; i<BehaviourList.Count; i++)
			{
				AgentBehaviour behaviour = BehaviourList[i];
				Agent.AddBehaviour(behaviour);
			}
			Agent.RemoveBehaviour(this);
		}
	}
}
