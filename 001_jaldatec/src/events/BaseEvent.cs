using System;

namespace jaldatec.events
{
	/// <summary>
	/// An event: its type (any enum value), the object that dispatched it and the arguments that
	/// came with it.
	/// </summary>
	public class BaseEvent
	{
		//------------------------------------
		// INTERFACE
		//------------------------------------
		public object[] args;

		/// <summary>
		/// Set by the dispatcher when the event is dispatched.
		/// </summary>
		public object target { get; set; }

		public Enum type { get; private set; }

		//------------------------------------
		// CONSTRUCTOR
		//------------------------------------
		public BaseEvent()
		{
		}

		public BaseEvent(Enum p_type, params object[] p_args)
		{
			type = p_type;
			args = p_args;
		}
	}
}
