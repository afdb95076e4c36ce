using System;
using UnityEngine;

namespace jaldatec.component
{
	using events;

	/// <summary>
	/// A script that dispatches events: listeners are added by event type and get the events that
	/// it dispatches, with itself as target.
	/// </summary>
	public class Entity : MonoBehaviour, IEventDispatcher
	{
		EventDispatcher m_dispatcher;

		EventDispatcher _dispatcher
		{
			get { return (m_dispatcher == null) ? m_dispatcher = new EventDispatcher(this) : m_dispatcher; }
		}

		public void AddListener(Enum p_type, EventDispatcher.Listener p_listener)
		{
			_dispatcher.AddListener(p_type, p_listener);
		}

		public void RemoveListener(Enum p_type, EventDispatcher.Listener p_listener)
		{
			_dispatcher.RemoveListener(p_type, p_listener);
		}

		public void Dispatch(BaseEvent p_event)
		{
			_dispatcher.Dispatch(p_event);
		}
	}
}
