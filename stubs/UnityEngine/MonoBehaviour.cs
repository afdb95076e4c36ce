// Stand-in for the engine's MonoBehaviour, written for this port: the base of every script.
// Engine calls its messages (Awake, Start, Update...) by name; coroutines and Invoke run from the
// frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		[NonSerialized]
		internal bool m_awoken, m_started, m_enableSent;
		[NonSerialized]
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		[NonSerialized]
		internal readonly List<Engine.InvokeCall> m_invokes = new List<Engine.InvokeCall>();

		public bool useGUILayout = true;

		#region Coroutines
		/// <summary>
		/// Runs the routine up to its first yield now, then on from the frame loop.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator p_routine)
		{
			Coroutine __coroutine = new Coroutine(this, p_routine);
			m_coroutines.Add(__coroutine);
			__coroutine.Step();
			return __coroutine;
		}

		public Coroutine StartCoroutine(string p_method, object p_value = null)
		{
			MethodInfo __method = Engine.FindMethod(GetType(), p_method, p_value != null);
			return StartCoroutine((IEnumerator)__method.Invoke(this, __method.GetParameters().Length == 1 ? new object[] { p_value } : null));
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine __coroutine in m_coroutines) __coroutine.m_done = true;
			m_coroutines.Clear();
		}
		#endregion

		#region Invoke
		public void Invoke(string p_method, float p_time)
		{
			m_invokes.Add(new Engine.InvokeCall(p_method, Time.time + p_time, -1f));
		}

		public void InvokeRepeating(string p_method, float p_time, float p_repeatRate)
		{
			m_invokes.Add(new Engine.InvokeCall(p_method, Time.time + p_time, p_repeatRate));
		}

		public void CancelInvoke()
		{
			m_invokes.Clear();
		}

		public void CancelInvoke(string p_method)
		{
			m_invokes.RemoveAll(__call => __call.method == p_method);
		}
		#endregion
	}
}
