namespace jaldatec.system
{
	using events;

	/// <summary>
	/// Dispatched by a Timer when it starts, at each step and when it completes.
	/// </summary>
	public class TimerEvent : BaseEvent
	{
		public enum Type
		{
			START,
			STEP,
			COMPLETE
		}

		public TimerEvent(Type p_type) : base(p_type)
		{
		}
	}
}
