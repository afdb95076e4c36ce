using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mind of a non-player character: it runs its behaviours every frame in order of priority
/// and executes the one in focus. Locked, it makes no decisions.
/// </summary>
public class Agent : OmniverseEntity
{
	#region Variables
	/// <summary>
	/// The behaviours the agent starts with.
	/// </summary>
	public List<AgentBehaviour> BehaviourList = new List<AgentBehaviour>();

	private List<AgentBehaviour> m_behaviours = new List<AgentBehaviour>();
	private AgentBehaviour m_focus;
	private bool m_locked;
	private CharacterActor m_actor;
	#endregion

	#region Properties
	/// <summary>
	/// The actor on this object or on the nearest parent that has one.
	/// </summary>
	public CharacterActor Actor
	{
		get
		{
			for (Transform t = transform; m_actor == null && t != null; t = t.parent)
			{
				m_actor = t.GetComponent<CharacterActor>();
			}
			return m_actor;
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// Stops the agent's decisions until Unlock.
	/// </summary>
	public void Lock()
	{
		m_locked = true;
	}

	public void Unlock()
	{
		m_locked = false;
	}

	/// <summary>
	/// Adds p_behaviour to the behaviours run, in its place by priority, and initializes it.
	/// </summary>
	public void AddBehaviour(AgentBehaviour p_behaviour)
	{
		if (p_behaviour == null || m_behaviours.Contains(p_behaviour)) return;

		p_behaviour.Agent = this;
		int index = m_behaviours.FindLastIndex(b => b.PriorityIndex <= p_behaviour.PriorityIndex) + 1;
		m_behaviours.Insert(index, p_behaviour);
		p_behaviour.OnInitialize();
	}

	/// <summary>
	/// Takes p_behaviour out of the behaviours run, out of focus first; safe from the behaviour's
	/// own calls.
	/// </summary>
	public void RemoveBehaviour(AgentBehaviour p_behaviour)
	{
		Leave(p_behaviour);
		m_behaviours.Remove(p_behaviour);
	}

	/// <summary>
	/// Lets p_behaviour into focus when none is executing or the executing one yields to it.
	/// </summary>
	internal void Join(AgentBehaviour p_behaviour)
	{
		if (m_focus != null && m_focus != p_behaviour && !m_focus.Compare(p_behaviour))
		{
			p_behaviour.OnJoinFail();
			return;
		}

		Leave(m_focus);
		m_focus = p_behaviour;
		p_behaviour.OnFocus();
	}

	/// <summary>
	/// Takes p_behaviour out of focus if it is there.
	/// </summary>
	internal void Leave(AgentBehaviour p_behaviour)
	{
		if (p_behaviour == null || m_focus != p_behaviour) return;

		m_focus = null;
		p_behaviour.OnUnfocus();
	}

	/// <summary>
	/// The point halfway between the two heroes.
	/// </summary>
	public Vector3 GetPlayerListCenter()
	{
		PlayerView players = application.Game.Player;
		return (players.Ben10.transform.position + players.Rook.transform.position) * 0.5f;
	}
	#endregion

	#region Behaviour Methods
	private void Start()
	{
		foreach (AgentBehaviour behaviour in BehaviourList)
		{
			AddBehaviour(behaviour);
		}
	}

	/// <summary>
	/// Runs a copy of the list, so that behaviours added or removed during the pass change only the
	/// next one; a behaviour removed during the pass is not run.
	/// </summary>
	private void Update()
	{
		if (m_locked) return;

		foreach (AgentBehaviour behaviour in m_behaviours.ToArray())
		{
			if (!m_behaviours.Contains(behaviour)) continue;

			if (behaviour.IsSleeping)
			{
				if (behaviour.Rest(Time.deltaTime)) behaviour.OnSleepExit();
				continue;
			}
			behaviour.OnProcess();
		}

		if (m_focus != null)
		{
			m_focus.OnExecute();
		}
	}
	#endregion
}
