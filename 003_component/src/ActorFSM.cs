using System.Collections.Generic;

/// <summary>
/// An actor run by a state machine over the states T. Each frame FSM() names the state to be in;
/// when it differs, CurrentState changes to it, and then Process() does the work of the state.
/// </summary>
public class ActorFSM<T> : Actor
{
	#region Variables
	private T m_currentState;
	#endregion

	#region Properties
	/// <summary>
	/// Setting another state calls OnStateChange with the last and the new one.
	/// </summary>
	public T CurrentState
	{
		get { return m_currentState; }
		set
		{
			if (EqualityComparer<T>.Default.Equals(m_currentState, value)) return;

			T last = m_currentState;
			m_currentState = value;
			OnStateChange(last, value);
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// The state to be in this frame; by default the current one.
	/// </summary>
	protected virtual T FSM()
	{
		return CurrentState;
	}

	protected virtual void OnStateChange(T p_last, T p_state)
	{
	}

	/// <summary>
	/// The work of the current state, done every frame.
	/// </summary>
	protected virtual void Process()
	{
	}
	#endregion

	#region Behaviour Methods
	protected override void Update()
	{
		base.Update();

		CurrentState = FSM();
		Process();
	}
	#endregion
}
