using System;
using System.Collections.Generic;

namespace jaldatec.system
{
	using events;
	
	/// <summary>
	/// Timer class allows for periodic time based execution.
	/// </summary>
	public class Timer: Activity
	{
		//------------------------------------
		// STATIC
		//------------------------------------
		static Dictionary<object, Timer> m_timerTable;
		
		//------------------------------------
		// PROPERTIES
		//------------------------------------
		protected static Dictionary<object, Timer> _timerTable
		{
			// The table is created lazily on first access, so no static constructor is needed.
			get {return (m_timerTable == null) ? m_timerTable = new Dictionary<object, Timer>() : m_timerTable;}
		}
		
		//------------------------------------
		// METHODS
		//------------------------------------
		/// <summary>
		/// Creates a Timer instance and executes the provided method, using the time and repetition values.
		/// </summary>
		/// <returns>Timer instance.</returns>
		/// <param name="p_delay">Delay time in seconds.</param>
		/// <param name="p_repeat">Number of repetions.</param>
		/// <param name="p_method">Method to be executed.</param>
		/// <example>
		/// Timer.Run (1.0f, 1, ()=>{Debug.Log("Timer executed!");});
		/// </example>
		public static Timer Run(float p_delay, int p_repeat, Action p_method)
		{
			Timer __timer = new Timer(p_delay, p_repeat);
			__timer.OnStep = (Timer p_timer)=>{p_method();};
			__timer.Start();
			// Keyed by the delegate, so a second Run with the same delegate replaces the earlier
			// entry; the earlier timer keeps running.
			_timerTable[p_method] = __timer;
			return __timer;
		}

		/// <summary>
		/// Creates a Timer instance and executes the provided method, using the time value.
		/// </summary>
		/// <returns>Timer instance.</returns>
		/// <param name="p_delay">Delay time in seconds.</param>
		/// <param name="p_method">Method to be executed.</param>
		/// <example>
		/// Timer.Run (1.0f, ()=>{Debug.Log("Timer executed!");});
		/// </example>
		public static Timer Run(float p_delay, Action p_method)
		{
			// A repeat of 0 still fires once, because Step becomes 1 and 1 >= 0 completes the
			// timer.
			return Run (p_delay, 0, p_method);
		}
		
		public static Timer Invoke(float p_delay, int p_repeat, object p_target, string p_method, params object[] p_args)
		{
			Timer __timer = new Timer(p_delay, p_repeat);
			__timer.OnStep = (Timer p_timer)=>{Reflection<object>.Invoke(p_target, p_method, p_args);};
			__timer.Start();
			// Keyed by target, so two timers on one target leave only the latest in the table.
			_timerTable[p_target] = __timer;
			return __timer;
		}
		
		public static Timer Invoke(float p_delay, object p_target, string p_method, params object[] p_args)
		{
			return Invoke (p_delay, 0, p_target, p_method, p_args);
		}
		
		public static Timer Set(float p_delay, int p_repeat, object p_target, string p_property, object p_value)
		{
			Timer __timer = new Timer(p_delay, p_repeat);
			__timer.OnStep = (Timer p_timer)=>{Reflection<object>.Set(p_target, p_property, p_value);};
			__timer.Start();
			_timerTable[p_target] = __timer;
			return __timer;
		}
		
		public static Timer Set(float p_delay, object p_target, string p_property, object p_value)
		{
			return Set (p_delay, 0, p_target, p_property, p_value);
		}
		//------------------------------------
		// INTERFACE
		//------------------------------------
		public long Count, Step;
		public float Duration;
		
		/// <summary>
		/// Called before the STEP event, so a handler sees Step not yet incremented.
		/// </summary>
		public Action<Timer> OnStep;
		//------------------------------------
		// CONSTRUCTOR
		//------------------------------------
		public Timer(float p_duration, long p_repeat)
		{
			Duration = p_duration;
			Count = p_repeat;
			Step = 0;
		}
		
		public float Ratio
		{
			// Returns 0 for a zero or negative Duration, so there is no division by zero.
			get { return ((Duration <= 0) || (Elapsed <= 0)) ? 0 : Elapsed/Duration;}
		}
		
		public override void Stop()
		{
			base.Stop ();
			// Stop also resets, so a stopped timer restarts from zero elapsed and zero steps.
			Reset ();
		}
		
		public void Reset()
		{
			Elapsed = 0;
			Step = 0;
		}
		
		private void RemoveFromTable()
		{
			object __key = null;
			foreach (KeyValuePair<object, Timer> __pair in _timerTable)
			{
				if (__pair.Value == this) { __key = __pair.Key; break; }
			}
			if (__key != null) _timerTable.Remove (__key);
		}
		
		protected override void OnStart()
		{
			Dispatch (new TimerEvent(TimerEvent.Type.START));
		}
		
		protected override void OnUpdate()
		{
			if (Elapsed >= Duration)
			{
				// Clamped so Ratio reads exactly 1 during the step callbacks, even if the frame
				// overshot.
				Elapsed = Duration;
				if (OnStep != null) OnStep (this);
				Dispatch (new TimerEvent(TimerEvent.Type.STEP));
				Step++;
				// With Count 3 this fires at Step 1, 2 and 3, then completes; any overshoot time
				// is dropped when Elapsed is reset.
				if (Step >= Count)
				{
					IsComplete = true;
					RemoveFromTable ();
					Dispatch (new TimerEvent(TimerEvent.Type.COMPLETE));
				}
				else
				{
					Elapsed = 0;
				}
			}
		}
	}
}
