using System;
using System.Collections.Generic;

namespace jaldatec.events
{
	/// <summary>
	/// Keeps listeners by event type and calls them synchronously, in the order they were added,
	/// when an event of that type is dispatched.
	/// </summary>
	public class EventDispatcher : IEventDispatcher
	{
		public delegate void Listener(BaseEvent p_event);

		//------------------------------------
		// PRIVATE
		//------------------------------------
		Dictionary<Enum, List<Listener>> m_listeners;
		object m_target;

		//------------------------------------
		// CONSTRUCTOR
		//------------------------------------
		public EventDispatcher()
		{
			m_target = this;
		}

		/// <summary>
		/// A dispatcher held by another object dispatches its events with that object as target.
		/// </summary>
		public EventDispatcher(object p_target)
		{
			m_target = p_target;
		}

		//------------------------------------
		// METHODS
		//------------------------------------
		/// <summary>
		/// Adding a listener that is already there for the type does nothing.
		/// </summary>
		public void AddListener(Enum p_type, Listener p_listener)
		{
			if (m_listeners == null) m_listeners = new Dictionary<Enum, List<Listener>>();
			List<Listener> __list;
			if (!m_listeners.TryGetValue(p_type, out __list)) m_listeners[p_type] = __list = new List<Listener>();
			if (!__list.Contains(p_listener)) __list.Add(p_listener);
		}

		public void RemoveListener(Enum p_type, Listener p_listener)
		{
			List<Listener> __list;
			if (m_listeners != null && m_listeners.TryGetValue(p_type, out __list)) __list.Remove(p_listener);
		}

		/// <summary>
		/// Sets the event's target and calls the listeners of its type; a listener added or removed
		/// during the dispatch takes effect from the next one.
		/// </summary>
		public void Dispatch(BaseEvent p_event)
		{
			p_event.target = m_target;
			List<Listener> __list;
			if (m_listeners == null || !m_listeners.TryGetValue(p_event.type, out __list)) return;
			foreach (Listener __listener in __list.ToArray()) __listener(p_event);
		}
	}
}
