/*
 * Waits for the actor to enter State, then adds each behaviour in BehaviourList to the agent and
 * removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaitStateBehaviour : AgentBehaviour
{
    //-----------------------------------------------------------------
	public CharacterState State;
	public List<AgentBehaviour> BehaviourList;
	
	//-----------------------------------------------------------------
	private float m_elapsed;

	//-----------------------------------------------------------------
	public override void OnProcess()
	{
		m_elapsed += Time.deltaTime;
		// Calls Join once per accumulated second and carries any excess over. The state check
		// happens in OnExecute.
		if (m_elapsed >= 1f)
		{
			m_elapsed -= 1f;
			Join();
		}
	}
	
	//-----------------------------------------------------------------
	public override void OnExecute()
	{
		if (State == Agent.Actor.CurrentState)
		{	
			for(int i =0; i<BehaviourList.Count; i++)
			{
				AgentBehaviour behaviour = BehaviourList[i];
				Agent.AddBehaviour(behaviour);
			}
			Agent.RemoveBehaviour(this);
		}
	}
	
	//-----------------------------------------------------------------
	public override bool Compare(AgentBehaviour p_behaviour)
	{
		// True when the other behaviour's priority index is no higher than this one's.
		return p_behaviour.PriorityIndex <= PriorityIndex;
	}
}
