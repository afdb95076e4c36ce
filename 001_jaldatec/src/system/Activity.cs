using System;
using System.Collections.Generic;
using UnityEngine;

namespace jaldatec.system
{
	using events;

	/// <summary>
	/// Something that runs over frames: once started, each frame adds the frame time to Elapsed and
	/// calls OnUpdate, until IsComplete is set; then it stops and OnComplete is called. The static
	/// side also calls registered IUpdateable, IFrameUpdateable and ILateUpdateable objects each frame.
	/// </summary>
	public class Activity : EventDispatcher
	{
		//------------------------------------
		// STATIC
		//------------------------------------
		static List<Activity> m_running = new List<Activity>();
		static List<IUpdateable> m_updateables = new List<IUpdateable>();
		static List<IFrameUpdateable> m_frameUpdateables = new List<IFrameUpdateable>();
		static List<ILateUpdateable> m_lateUpdateables = new List<ILateUpdateable>();
		static ActivityDriver m_driver;

		public static void Add(IUpdateable p_object) { Drive(); if (!m_updateables.Contains(p_object)) m_updateables.Add(p_object); }
		public static void Remove(IUpdateable p_object) { m_updateables.Remove(p_object); }
		public static void Add(IFrameUpdateable p_object) { Drive(); if (!m_frameUpdateables.Contains(p_object)) m_frameUpdateables.Add(p_object); }
		public static void Remove(IFrameUpdateable p_object) { m_frameUpdateables.Remove(p_object); }
		public static void Add(ILateUpdateable p_object) { Drive(); if (!m_lateUpdateables.Contains(p_object)) m_lateUpdateables.Add(p_object); }
		public static void Remove(ILateUpdateable p_object) { m_lateUpdateables.Remove(p_object); }

		/// <summary>
		/// Runs the method once a frame for as long as it returns true.
		/// </summary>
		/// <example>
		/// Activity.Run (delegate(Activity a) { return a.Elapsed < 2f; });
		/// </example>
		public static Activity Run(Func<Activity, bool> p_method)
		{
			Activity __activity = new Activity();
			__activity.m_method = p_method;
			__activity.Start();
			return __activity;
		}

		/// <summary>
		/// Makes sure the hidden object whose frames drive the activities exists; when the engine
		/// has lost it, what was registered before is dropped with it.
		/// </summary>
		static void Drive()
		{
			if (m_driver != null) return;
			m_running.Clear();
			m_updateables.Clear();
			m_frameUpdateables.Clear();
			m_lateUpdateables.Clear();
			GameObject __go = new GameObject("[jaldatec.system.Activity]");
			UnityEngine.Object.DontDestroyOnLoad(__go);
			m_driver = __go.AddComponent<ActivityDriver>();
		}

		internal static void UpdateAll(float p_deltaTime)
		{
			foreach (IUpdateable __object in m_updateables.ToArray()) __object.OnUpdate();
			foreach (IFrameUpdateable __object in m_frameUpdateables.ToArray()) __object.OnFrameUpdate();
			foreach (Activity __activity in m_running.ToArray())
			{
				if (!__activity.m_isRunning) continue;
				__activity.Elapsed += p_deltaTime;
				__activity.OnUpdate();
				if (__activity.IsComplete)
				{
					__activity.Stop();
					__activity.OnComplete();
				}
			}
		}

		internal static void LateUpdateAll()
		{
			foreach (ILateUpdateable __object in m_lateUpdateables.ToArray()) __object.OnLateUpdate();
		}

		//------------------------------------
		// INTERFACE
		//------------------------------------
		public float Elapsed { get; set; }
		public bool IsComplete { get; set; }

		Func<Activity, bool> m_method;
		bool m_isRunning;

		/// <summary>
		/// Starts running from the next frame; OnStart is called now.
		/// </summary>
		public void Start()
		{
			if (m_isRunning) return;
			Drive();
			m_isRunning = true;
			IsComplete = false;
			m_running.Add(this);
			OnStart();
		}

		public virtual void Stop()
		{
			m_isRunning = false;
			m_running.Remove(this);
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnUpdate()
		{
			if (m_method != null && !m_method(this)) IsComplete = true;
		}

		protected virtual void OnComplete()
		{
		}
	}
}
