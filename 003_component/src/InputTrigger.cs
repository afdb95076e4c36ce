/*
 * Calls Activate when any listed key goes down this frame and, by default, disables itself
 * afterwards. Start sets enabled from AutoEnable.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputTrigger : DefaultTrigger 
{	
	public List<KeyCode> Keys;
	public bool AutoEnable = true;
	public bool DisableAfterAction = true;

	void Start()
	{
		enabled = AutoEnable;
	}

	// Update is called once per frame
	void Update () 
	{	
		for(int index = 0; index < Keys.Count; index++)
		{
			if(Input.GetKeyDown(Keys[index]))
			{
				Activate();	
				
				if (DisableAfterAction)
				{
					Disable();
				}
			}
		}
	}
}
