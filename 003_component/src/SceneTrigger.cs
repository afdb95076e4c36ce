/*
 * Once the game is running, activates on the first frame, either always or only when
 * TargetLevel.Args contains Argument. Either way the check is made only once.
 */
using UnityEngine;

public class SceneTrigger : DefaultTrigger 
{
	public string Argument;
	
	bool m_activated;
	
	// Update is called once per frame
	void Update () 
	{
		if (application.Controller.Game.State != GameController.GameStates.Running)
		{
			return;	
		}
		
		if (m_activated)
		{
			return;
		}
		
		if (!string.IsNullOrEmpty(Argument))
		{
			if (TargetLevel.Args.Contains(Argument))
			{
				Activate();	
			}
		}
		else
		{
			Activate();	
		}
		
		m_activated = true;
	}
}
