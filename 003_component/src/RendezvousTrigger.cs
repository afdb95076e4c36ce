/*
 * Records characters that enter on the trigger's layers. Once both player characters are inside,
 * it makes this object's RoomEntity the current room, switches to Enter mode, calls Activate,
 * turns on room animation events and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class RendezvousTrigger : ColliderTrigger 
{
	List<CharacterActor> m_targets;
	bool m_activated;

	// Use this for initialization
	void Start () 
	{
		m_targets = new List<CharacterActor>();
		m_activated = false;
	}

	void OnTriggerEnter(Collider p_collider)
	{
		DebugLog("OnTriggerEnter: " + p_collider.name);

		// Trigger messages still reach a disabled component, so this flag is what stops later
		// entries.
		if(m_activated) return;

		if(!HasLayer(p_collider)) return;

		CharacterActor p_character = p_collider.GetComponent<CharacterActor>();
		if(p_character == null) return;
		
		// A character that enters again is added again, since only membership is checked.
		m_targets.Add(p_character);
		
		if(m_targets.Contains(application.Game.Player.Ben10) && m_targets.Contains(application.Game.Player.Rook))
		{
			//set room
			RoomEntity _room = GetComponent<RoomEntity>();
			if (_room != null && application != null)
			{
				application.Game.Trigger.CurrentRoom = _room;
			}

			m_activated = true;
			m_currentMode = Mode.Enter;
			Activate();
			if(GetComponent<RoomEntity>())
			{
				GetComponent<RoomEntity>().EnableAnimationScriptEvents(true);
			}
			enabled = false;
		}
	}

	void OnTriggerStay(Collider p_collider)
	{
		
	}

	void OnTriggerExit(Collider p_collider)
	{
	}
}
