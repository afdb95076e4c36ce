using UnityEngine;

/// <summary>
/// One way an Agent can act. Every frame the agent processes each of its behaviours that is
/// awake; a behaviour asks with Join to be the one the agent executes, and the agent lets it in
/// when there is none or when the executing one yields to it (Compare).
/// </summary>
public class AgentBehaviour : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// The rank of the behaviour in its agent: the agent runs its behaviours in rising order.
	/// </summary>
	public int PriorityIndex;

	[System.NonSerialized]
	public Agent Agent;

	private float m_sleepTime;
	#endregion

	#region Properties
	internal bool IsSleeping
	{
		get { return m_sleepTime > 0f; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Asks the agent to execute this behaviour: OnFocus follows when it does, OnJoinFail when not.
	/// </summary>
	public void Join()
	{
		Agent.Join(this);
	}

	/// <summary>
	/// Leaves the agent's focus and rests for p_time seconds; OnSleepExit follows when it wakes.
	/// </summary>
	public void Sleep(float p_time)
	{
		m_sleepTime = p_time;
		Agent.Leave(this);
	}

	/// <summary>
	/// Counts the sleep down; true on the frame the behaviour wakes.
	/// </summary>
	internal bool Rest(float p_deltaTime)
	{
		if (m_sleepTime <= 0f) return false;
		m_sleepTime -= p_deltaTime;
		return m_sleepTime <= 0f;
	}

	/// <summary>
	/// Called on the executing behaviour when p_behaviour asks to join: true yields to it.
	/// </summary>
	public virtual bool Compare(AgentBehaviour p_behaviour)
	{
		return false;
	}

	/// <summary>
	/// Called when the behaviour is added to its agent.
	/// </summary>
	public virtual void OnInitialize()
	{
	}

	/// <summary>
	/// Called every frame while the behaviour is awake.
	/// </summary>
	public virtual void OnProcess()
	{
	}

	/// <summary>
	/// Called every frame while the agent executes this behaviour.
	/// </summary>
	public virtual void OnExecute()
	{
	}

	public virtual void OnFocus()
	{
	}

	public virtual void OnJoinFail()
	{
	}

	public virtual void OnUnfocus()
	{
	}

	public virtual void OnSleepExit()
	{
	}
	#endregion
}
