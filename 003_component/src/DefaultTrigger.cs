/*
 * Runs every action in ActionList in order when activated, logging and skipping null entries.
 * Clear empties the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DefaultTrigger : GameTrigger {

	public List<GameAction> ActionList;

	protected override void OnActivate()
	{
		for(int i = 0; i < ActionList.Count; i++)
		{
			if (ActionList[i] == null)
			{
				Debug.LogWarning("Action[" + i + "] is null");
				continue;
			}
			ActionList[i].Run();
		}
	}

	public override void Clear()
	{
		ActionList.Clear();
	}
}
