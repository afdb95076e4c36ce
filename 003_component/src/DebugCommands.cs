/*
 * Collects typed characters until they contain a code word, then latches into a debug console. In
 * the console, keys 1 to 4 add a credit, a gem, every alien form or every proto tool to the
 * player's profile. Activation also enables a ChangeLevelGUI on the same object if one is present.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DebugCommands : OmniverseEntity
{
	private string m_debuggerString;
	private float m_debugTimer;
	private bool m_active;
	
	/// <summary>
	/// Once true it never turns back to false, because only a false value is re-evaluated.
	/// </summary>
	private bool Active
	{
		get
		{
			if(!m_active && m_debuggerString != null)
				m_active = m_debuggerString.Contains("idkfa");
			return  m_active;
		}
	}
	
	private void DebugConsole()
	{
		if(Input.GetKeyDown(KeyCode.Alpha1)) {
			DebugLog("Added Credit.");
			application.Controller.Profile.Data.Money.Credits++;
		}
		if(Input.GetKeyDown(KeyCode.Alpha2)) {
			DebugLog("Added Gem.");
			application.Controller.Profile.Data.Money.Gems++;
		}
		if(Input.GetKeyDown(KeyCode.Alpha3)) {
			DebugLog("Added All Aliens.");
			List<AlienCard> alienCards = application.Game.Card.GetCardsFromType<AlienCard>();
			var currentAlienForms = application.Controller.Profile.Data.AlienForms;
			foreach(var card in alienCards) {
				// The Contains check keeps repeated presses from adding the same type twice.
				if(!currentAlienForms.Contains(card.Type))
					currentAlienForms.Add(card.Type);
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha4)) {
			DebugLog("Added All ProtoTools.");
			List<ProtoToolCard> protoToolCards = application.Game.Card.GetCardsFromType<ProtoToolCard>();
			var currentProtoTools = application.Controller.Profile.Data.ProtoTools;
			foreach(var card in protoToolCards) {
				if(!currentProtoTools.Contains(card.Type))
					currentProtoTools.Add(card.Type);
			}
		}
	}
	
	private void Update()
	{
		// Active is tested before and after appending input. The activation frame therefore logs
		// and enables the level buttons exactly once, and console keys are read only from the next
		// frame on.
		if(Active) {
			DebugConsole();
			return;
		}
		m_debuggerString += Input.inputString;
		if(Active) {
			DebugLog("DEBUG CONSOLE ACTIVATED.");
			ChangeLevelGUI changeLevel = GetComponent<ChangeLevelGUI>();
			if(changeLevel != null) changeLevel.enabled = true;
		}
		
		if(Time.time % 100 == 0)
			m_debuggerString = string.Empty;		
	}
}
