/*
 * Runs one of three action lists when a collider on a chosen layer enters, leaves or stays inside
 * this trigger. Each physics callback first stores which event happened in m_currentMode and then
 * calls Activate. OnActivate reads that mode to choose the list, so the mode must be set before
 * Activate. Null entries are logged and skipped.
 */
using System.Collections.Generic;

using UnityEngine;

public class ColliderTrigger : GameTrigger
{
	protected enum Mode
	{
		None, Enter, Exit, Stay
	}

	public LayerMask Layer;

	public List<GameAction> EnterActionList;
	public List<GameAction> ExitActionList;
	public List<GameAction> StayActionList;

	protected Mode m_currentMode;

	protected bool HasLayer(Collider p_collider)
	{
		// Layer 5 gives bit 32, and the collider passes only if that bit is set in the mask.
		int bitmask = 1 << p_collider.gameObject.layer;
		return ((bitmask & Layer) != 0);
	}

	private void OnTriggerEnter(Collider p_collider)
	{
		if (HasLayer(p_collider))
		{
			m_currentMode = Mode.Enter;
			Activate();
		}
	}

	private void OnTriggerExit(Collider p_collider)
	{
		if (HasLayer(p_collider))
		{
			m_currentMode = Mode.Exit;
			Activate();
		}
	}

	private void OnTriggerStay(Collider p_collider)
	{
		if (HasLayer(p_collider))
		{
			m_currentMode = Mode.Stay;
			Activate();
		}
	}



	protected override void OnActivate()
	{
		DebugLog("Activate " + name);

		List<GameAction> list = null;
		// Mode.None matches no case, which leaves list null, so nothing runs.
		switch (m_currentMode)
		{
			case Mode.Enter:
				list = EnterActionList;
				break;
			case Mode.Exit:
				list = ExitActionList;
				break;
			case Mode.Stay:
				list = StayActionList;
				break;
		}
		if (list == null)
			return;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null)
			{
				Debug.LogWarning("ActionList has a null GameAction");
				continue;
			}
			list[i].Run();
		}
	}

	public override void Clear()
	{
		EnterActionList.Clear();
		ExitActionList.Clear();
		StayActionList.Clear();
	}
}
