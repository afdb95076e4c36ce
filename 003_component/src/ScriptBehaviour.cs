/*
 * On an OnProcess call, runs every InvokeData entry against the agent's game object, then asks the
 * agent to remove this behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptBehaviour : AgentBehaviour 
{ 
    //-----------------------------------------------------------------
	public List<jaldatec.system.InvokeData> List; 

	//-----------------------------------------------------------------
	public override void OnProcess() 
	{ 
		for (int i=0; i<List.Count; i++) 
		{ 
			List[i].Target = Agent.gameObject; 
			List[i].Invoke(); 
		} 
		Agent.RemoveBehaviour(this); 
	} 
}
