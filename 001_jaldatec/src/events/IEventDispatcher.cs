/*
 * Contract for adding and removing listeners per enum event type, and for dispatching events to
 * them.
 */
namespace jaldatec.events
{
	using System;
	
	public interface IEventDispatcher
	{
		void AddListener (Enum p_type, EventDispatcher.Listener p_listener);
		void RemoveListener (Enum p_type, EventDispatcher.Listener p_listener);
		void Dispatch (BaseEvent p_event);
	}
}
