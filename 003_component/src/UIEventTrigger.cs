/*
 * On Start, subscribes OnEvent to the generic modal for each flag in EventFlags, and unsubscribes
 * when destroyed. An event whose type matches a listed flag calls Activate and, by default,
 * Disable.
 */
using UnityEngine;
using jaldatec.events;
using System.Collections.Generic;

public class UIEventTrigger : DefaultTrigger 
{	
	public enum TargetUIFlag
	{
		ModalGeneric,
	}
	
	public TargetUIFlag TargetUI;
	public List<OmniverseUIEvent> EventFlags;
	public bool DisableAfterAction = true;
	
	void Start()
	{
		for(int index = 0; index < EventFlags.Count; index++)
		{
			switch(TargetUI)
			{
				case TargetUIFlag.ModalGeneric:
				application.UI.Modal.Generic.AddListener(EventFlags[index], OnEvent);
				break;
			}
		}
	}
	
	void OnDestroy()
	{
		// Removal is skipped when application or its UI is missing or already destroyed.
		if (!application)
		{
			return;
		}
		
		if (!application.UI)
		{
			return;
		}
		
		for(int index = 0; index < EventFlags.Count; index++)
		{
			// Listeners are removed from the same dispatcher they were added to.
			switch(TargetUI)
			{
				case TargetUIFlag.ModalGeneric:
				application.UI.Modal.Generic.RemoveListener(EventFlags[index], OnEvent);
				break;
			}
		}
	}
	
	void OnEvent(BaseEvent p_event)
	{
		DebugLog(name + "> OnEvent [" + p_event.type + "]");
		
		OmniverseUIEvent _event = (OmniverseUIEvent)p_event.type;	
		for(int index = 0; index < EventFlags.Count; index++ )
		{
			if (_event == EventFlags[index])
			{
				Activate();	
				
				if (DisableAfterAction)
				{
					Disable();
				}
				// The break gives one activation per event, even if a flag is listed twice.
				break;
			}
		}
	}
}
